/*
 * Sets a category's published flag, then writes an audit entry whose action matches the requested
 * state.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryPublished;

public sealed class SetWebCategoryPublishedHandler : IRequestHandler<SetWebCategoryPublishedCommand, Unit>
{
    private readonly IWebCategoryRepository _repo;
    private readonly IWebAuditService _audit;

    public SetWebCategoryPublishedHandler(IWebCategoryRepository repo, IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Unit> Handle(SetWebCategoryPublishedCommand request, CancellationToken ct)
    {
        // The repository gets the id, user and flag but not the business id.
        await _repo.SetPublishedAsync(request.Id, request.UserId, request.Published, ct);
        // The action follows the requested flag, with no comparison against the prior state: true
        // logs Publish and false logs Unpublish.
        await _audit.LogAsync(request.BusinessId, request.UserId,
            "WebCategory", request.Id,
            request.Published ? WebAuditActionType.Publish : WebAuditActionType.Unpublish,
            ct: ct);
        return Unit.Value;
    }
}
