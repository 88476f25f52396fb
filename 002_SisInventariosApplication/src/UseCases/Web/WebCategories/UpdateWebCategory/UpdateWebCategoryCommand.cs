/*
 * Updates a web category: it asks the repository whether the requested slug is already taken
 * within the business, passing the category's own id along, and throws InvalidOperationException
 * if so; otherwise it saves the change and then logs an Update audit entry carrying the detail
 * value returned by the update.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebCategories.UpdateWebCategory;

public sealed record UpdateWebCategoryCommand(
    Guid Id,
    Guid BusinessId,
    Guid UserId,
    WebCategoryInput Data) : IRequest<Unit>;

public sealed class UpdateWebCategoryHandler : IRequestHandler<UpdateWebCategoryCommand, Unit>
{
    private readonly IWebCategoryRepository _repo;
    private readonly IWebAuditService _audit;

    public UpdateWebCategoryHandler(
        IWebCategoryRepository repo,
        IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Unit> Handle(UpdateWebCategoryCommand request, CancellationToken ct)
    {
        var slugTaken = await _repo.SlugExistsAsync(request.Data.Slug, request.BusinessId, request.Id, ct);
        if (slugTaken)
            throw new InvalidOperationException($"Ya existe una categoría web con el slug \"{request.Data.Slug}\".");

        // The slug check runs first, so a clash leaves the category unchanged and writes no audit
        // entry.
        var detail = await _repo.UpdateAsync(request.Id, request.UserId, request.Data, ct);
        await _audit.LogAsync(
            request.BusinessId, request.UserId, "WebCategory", request.Id,
            WebAuditActionType.Update, detail, ct);
        return Unit.Value;
    }
}
