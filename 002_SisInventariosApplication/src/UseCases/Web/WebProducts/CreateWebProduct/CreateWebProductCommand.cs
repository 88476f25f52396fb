/*
 * MediatR command that creates a web product and returns its Guid; Specs and RelatedIds may be
 * left null.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.CreateWebProduct;

using MediatR;
using SisInventarios.Application.DTOs.Web;

public sealed record CreateWebProductCommand(
    Guid BusinessId,
    Guid UserId,
    WebProductInput Data,
    IReadOnlyList<WebProductSpecInput>? Specs = null,
    IReadOnlyList<Guid>? RelatedIds = null) : IRequest<Guid>;
