/*
 * Sets a web product's published flag through the repository, then writes an audit entry for the
 * business. The update runs first, so if it throws, no audit entry is written.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.SetWebProductPublished;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class SetWebProductPublishedHandler : IRequestHandler<SetWebProductPublishedCommand, Unit>
{
    private readonly IWebProductRepository _repo;
    private readonly IWebAuditService _audit;

    public SetWebProductPublishedHandler(IWebProductRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(SetWebProductPublishedCommand request, CancellationToken ct)
    {
        await _repo.SetPublishedAsync(request.Id, request.UserId, request.Published, ct);

        // True maps to Publish and false to Unpublish, and the audit entry carries no detail.
        var action = request.Published ? WebAuditActionType.Publish : WebAuditActionType.Unpublish;
        await _audit.LogAsync(request.BusinessId, request.UserId, "WebProduct", request.Id, action,
            null, ct);

        return Unit.Value;
    }
}
