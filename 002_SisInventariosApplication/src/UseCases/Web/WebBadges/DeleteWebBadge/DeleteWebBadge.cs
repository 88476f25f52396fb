/*
 * Deletes a web badge by id and then audits the deletion, taking business and user from the
 * current session.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebBadges.DeleteWebBadge;

public sealed record DeleteWebBadgeCommand(Guid Id) : IRequest<Unit>;

/// <summary>Desactiva la etiqueta; empresa y usuario del log salen de la sesión.</summary>
public sealed class DeleteWebBadgeHandler : IRequestHandler<DeleteWebBadgeCommand, Unit>
{
    private readonly IWebBadgeRepository _repo;
    private readonly IWebAuditService _audit;
    private readonly ICurrentUserService _user;

    public DeleteWebBadgeHandler(IWebBadgeRepository repo, IWebAuditService audit, ICurrentUserService user)
    { _repo = repo; _audit = audit; _user = user; }

    public async Task<Unit> Handle(DeleteWebBadgeCommand request, CancellationToken ct)
    {
        await _repo.DeleteAsync(request.Id, ct);
        // When the session has no business id, the delete still happens but no audit entry is
        // written. The pattern match also unwraps the nullable Guid for LogAsync.
        if (_user.BusinessId is Guid businessId)
            await _audit.LogAsync(businessId, _user.UserId, "WebBadge", request.Id, WebAuditActionType.Delete, null, ct);
        return Unit.Value;
    }
}
