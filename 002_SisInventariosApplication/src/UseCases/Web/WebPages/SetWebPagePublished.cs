/*
 * Sets a web page's published flag through the repository and audits the change. The same boolean
 * picks the action that is logged.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record SetWebPagePublishedCommand(
    Guid Id, Guid BusinessId, Guid UserId, bool Published) : IRequest<Unit>;

public sealed class SetWebPagePublishedHandler : IRequestHandler<SetWebPagePublishedCommand, Unit>
{
    private readonly IWebPageRepository _repo;
    private readonly IWebAuditService _audit;

    public SetWebPagePublishedHandler(IWebPageRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(SetWebPagePublishedCommand r, CancellationToken ct)
    {
        // The flag is stored before logging, so a failed write leaves no audit entry. True logs
        // Publish, false logs Unpublish, and no detail is attached.
        await _repo.SetPublishedAsync(r.Id, r.Published, ct);
        await _audit.LogAsync(
            r.BusinessId, r.UserId, "WebPage", r.Id,
            r.Published ? WebAuditActionType.Publish : WebAuditActionType.Unpublish,
            null, ct);
        return Unit.Value;
    }
}
