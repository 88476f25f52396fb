/*
 * Creates a web category after rejecting a slug already used in the same business, then records a
 * Create audit entry for the new id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.CreateWebCategory;

public sealed class CreateWebCategoryHandler : IRequestHandler<CreateWebCategoryCommand, Guid>
{
    private readonly IWebCategoryRepository _repo;
    private readonly IWebAuditService _audit;

    public CreateWebCategoryHandler(IWebCategoryRepository repo, IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Guid> Handle(CreateWebCategoryCommand request, CancellationToken ct)
    {
        // Slug uniqueness is checked per business before any write; a duplicate throws, so nothing
        // is created or audited.
        if (await _repo.SlugExistsAsync(request.Data.Slug, request.BusinessId, ct: ct))
            throw new InvalidOperationException($"Ya existe una categoría web con el slug \"{request.Data.Slug}\".");

        var id = await _repo.CreateAsync(request.BusinessId, request.UserId, request.Data, ct);
        // Auditing runs only after CreateAsync returns the id, so a failed create leaves no audit
        // entry.
        await _audit.LogAsync(request.BusinessId, request.UserId,
            "WebCategory", id, WebAuditActionType.Create, ct: ct);
        return id;
    }
}
