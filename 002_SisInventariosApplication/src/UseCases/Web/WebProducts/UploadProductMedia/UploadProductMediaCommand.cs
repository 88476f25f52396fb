/*
 * Request carrying raw image bytes and an optional alt text for a product.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.UploadProductMedia;

using MediatR;

public sealed record UploadProductMediaCommand(Guid WebProductId, byte[] Content, string? AltText)
    : IRequest<Guid>;
