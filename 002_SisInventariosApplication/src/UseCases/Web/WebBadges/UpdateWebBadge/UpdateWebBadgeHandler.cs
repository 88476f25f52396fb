/*
 * Updates a web badge, passing the session user to the repository, then logs an Update audit entry
 * when the session carries a business id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebBadges.UpdateWebBadge;

/// <summary>El comando no trae empresa ni usuario: el log los toma de la sesión.</summary>
public sealed class UpdateWebBadgeHandler : IRequestHandler<UpdateWebBadgeCommand, Unit>
{
    private readonly IWebBadgeRepository _repo;
    private readonly IWebAuditService _audit;
    private readonly ICurrentUserService _user;

    public UpdateWebBadgeHandler(IWebBadgeRepository repo, IWebAuditService audit, ICurrentUserService user)
    { _repo = repo; _audit = audit; _user = user; }

    public async Task<Unit> Handle(UpdateWebBadgeCommand request, CancellationToken ct)
    {
        // The session user id goes into the repository write as well as the audit entry, so both
        // record the same user.
        await _repo.UpdateAsync(request.Id, _user.UserId, request.Data, ct);
        // With no business id in the session, the update is kept but not audited. The log is
        // written only after UpdateAsync completes.
        if (_user.BusinessId is Guid businessId)
            await _audit.LogAsync(businessId, _user.UserId, "WebBadge", request.Id, WebAuditActionType.Update, null, ct);
        return Unit.Value;
    }
}
