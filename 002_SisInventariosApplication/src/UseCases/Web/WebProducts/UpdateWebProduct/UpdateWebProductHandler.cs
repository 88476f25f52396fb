/*
 * Validates and applies an update to a web product, then audits it. The checks run in a fixed
 * order: the product must belong to the web category, the slug is checked against the business and
 * this product's ID, then the offer rules run. Any failure throws InvalidOperationException before
 * anything is written. The detail returned by the repository update becomes the audit payload.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.UpdateWebProduct;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.Web.WebProducts.CreateWebProduct;

public sealed class UpdateWebProductHandler : IRequestHandler<UpdateWebProductCommand, Unit>
{
    private readonly IWebProductRepository _repo;
    private readonly IWebAuditService _audit;

    public UpdateWebProductHandler(IWebProductRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(UpdateWebProductCommand request, CancellationToken ct)
    {
        var d = request.Data;

        if (!await _repo.ProductBelongsToWebCategoryAsync(d.IdProduct, d.IdWebCategory, ct))
            throw new InvalidOperationException(
                "El producto seleccionado no pertenece a la categoría del core vinculada a esta categoría web.");

        if (await _repo.SlugExistsAsync(d.Slug, request.BusinessId, request.Id, ct))
            throw new InvalidOperationException($"Ya existe un producto web con el slug \"{d.Slug}\".");

        // Reuses the create handler's offer validation so the create and update paths enforce the
        // same rules.
        CreateWebProductHandler.ValidateOffer(d);

        // Null Specs or RelatedIds become empty lists, so the repository always receives non-null
        // collections.
        var detail = await _repo.UpdateAsync(
            request.Id,
            request.UserId,
            d,
            request.Specs ?? Array.Empty<SisInventarios.Application.DTOs.Web.WebProductSpecInput>(),
            request.RelatedIds ?? Array.Empty<Guid>(),
            ct);

        await _audit.LogAsync(
            request.BusinessId,
            request.UserId,
            "WebProduct",
            request.Id,
            WebAuditActionType.Update,
            detail,
            ct);

        return Unit.Value;
    }
}
