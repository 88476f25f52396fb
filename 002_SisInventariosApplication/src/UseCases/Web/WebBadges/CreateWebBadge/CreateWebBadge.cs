/*
 * Creates a web badge for a business and then writes a Create audit entry for it. Both steps use
 * the current session's user id rather than anything carried in the command.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebBadges.CreateWebBadge;

public sealed record CreateWebBadgeCommand(Guid BusinessId, WebBadgeInput Data) : IRequest<Guid>;

/// <summary>El comando no trae usuario: el autor sale de la sesión (ICurrentUserService).</summary>
public sealed class CreateWebBadgeHandler : IRequestHandler<CreateWebBadgeCommand, Guid>
{
    private readonly IWebBadgeRepository _repo;
    private readonly IWebAuditService _audit;
    private readonly ICurrentUserService _user;

    public CreateWebBadgeHandler(IWebBadgeRepository repo, IWebAuditService audit, ICurrentUserService user)
    { _repo = repo; _audit = audit; _user = user; }

    public async Task<Guid> Handle(CreateWebBadgeCommand request, CancellationToken ct)
    {
        // The repository returns the new badge id, which the audit entry needs, so creation must
        // come before logging.
        var id = await _repo.CreateAsync(request.BusinessId, _user.UserId, request.Data, ct);
        // The entity type name and the new id identify the badge in the audit log; the business id
        // comes from the command.
        await _audit.LogAsync(request.BusinessId, _user.UserId, "WebBadge", id, WebAuditActionType.Create, ct: ct);
        return id;
    }
}
