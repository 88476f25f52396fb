/*
 * Query message asking for the available products consolidated across one business, answered by
 * GetConsolidatedProductsHandler.
 */
namespace SisInventarios.Application.UseCases.Requests.GetConsolidatedProducts;

using MediatR;
using SisInventarios.Application.DTOs;

public sealed record GetConsolidatedProductsQuery(Guid BusinessId)
    : IRequest<IReadOnlyList<AvailableProductDto>>;
