/*
 * Serves consolidated product lookups for a business through the sale repository, not the request
 * repository that the neighbouring request handlers use.
 */
namespace SisInventarios.Application.UseCases.Requests.GetConsolidatedProducts;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

public sealed class GetConsolidatedProductsHandler(
    ISaleRepository repo
) : IRequestHandler<GetConsolidatedProductsQuery, IReadOnlyList<AvailableProductDto>>
{
    /// <summary>
    /// Hands back the repository task directly, unchanged.
    /// </summary>
    public Task<IReadOnlyList<AvailableProductDto>> Handle(GetConsolidatedProductsQuery request, CancellationToken ct)
        => repo.GetConsolidatedProductsAsync(request.BusinessId, ct);
}
