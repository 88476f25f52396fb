/*
 * Deletes a web category by id, then logs a Delete audit entry under the request's business and
 * user.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.DeleteWebCategory;

public sealed class DeleteWebCategoryHandler : IRequestHandler<DeleteWebCategoryCommand, Unit>
{
    private readonly IWebCategoryRepository _repo;
    private readonly IWebAuditService _audit;

    public DeleteWebCategoryHandler(IWebCategoryRepository repo, IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Unit> Handle(DeleteWebCategoryCommand request, CancellationToken ct)
    {
        // DeleteAsync receives only the id; BusinessId is used just for the audit record.
        await _repo.DeleteAsync(request.Id, ct);
        await _audit.LogAsync(request.BusinessId, request.UserId,
            "WebCategory", request.Id, WebAuditActionType.Delete, ct: ct);
        return Unit.Value;
    }
}
