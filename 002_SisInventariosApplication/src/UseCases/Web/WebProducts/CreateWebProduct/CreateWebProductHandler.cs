/*
 * Creates a web product once three checks pass, in this order: the core product must belong to the
 * chosen web category, the slug must be free within the business, and any offer must be
 * consistent. Only then does the repository store the product with its specs and related ids, and
 * an audit entry records the creation.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.CreateWebProduct;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

public sealed class CreateWebProductHandler : IRequestHandler<CreateWebProductCommand, Guid>
{
    private readonly IWebProductRepository _repo;
    private readonly IWebAuditService _audit;

    public CreateWebProductHandler(IWebProductRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Guid> Handle(CreateWebProductCommand request, CancellationToken ct)
    {
        var d = request.Data;

        if (!await _repo.ProductBelongsToWebCategoryAsync(d.IdProduct, d.IdWebCategory, ct))
            throw new InvalidOperationException(
                "El producto seleccionado no pertenece a la categoría del core vinculada a esta categoría web.");

        if (await _repo.SlugExistsAsync(d.Slug, request.BusinessId, null, ct))
            throw new InvalidOperationException($"Ya existe un producto web con el slug \"{d.Slug}\".");

        ValidateOffer(d);

        // Null spec and related-id lists become empty arrays, so the repository never receives
        // null for either.
        var id = await _repo.CreateAsync(
            request.BusinessId,
            request.UserId,
            d,
            request.Specs ?? Array.Empty<WebProductSpecInput>(),
            request.RelatedIds ?? Array.Empty<Guid>(),
            ct);

        // Logging runs only after CreateAsync returns the new id, so a rejected request leaves no
        // audit entry.
        await _audit.LogAsync(request.BusinessId, request.UserId, "WebProduct", id, WebAuditActionType.Create, ct: ct);
        return id;
    }

    /// <summary>La oferta necesita precio web, un precio menor a él y fechas en orden.</summary>
    public static void ValidateOffer(WebProductInput d)
    {
        // Without an offer price the other offer fields are not checked, so offer dates on their
        // own pass.
        if (d.OfferPrice is null)
            return;

        if (d.WebPrice is null)
            throw new InvalidOperationException("Para definir una oferta el producto necesita un precio web.");

        // With a web price of 100, an offer of 80 passes, while an offer of 100, 120 or 0 throws.
        if (d.OfferPrice <= 0 || d.OfferPrice >= d.WebPrice)
            throw new InvalidOperationException("El precio de oferta debe ser mayor a cero y menor al precio web.");

        if (d.OfferStartDate is not null && d.OfferEndDate is not null && d.OfferEndDate < d.OfferStartDate)
            throw new InvalidOperationException("La fecha de fin de la oferta no puede ser anterior a la de inicio.");
    }
}
