/*
 * Answers a GetAvailableProductsQuery by passing its branch office id to the sale repository's
 * GetAvailableProductsAsync.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetAvailableProducts;

public sealed class GetAvailableProductsHandler(ISaleRepository repo)
    : IRequestHandler<GetAvailableProductsQuery, IReadOnlyList<AvailableProductDto>>
{
    /// <summary>
    /// Has the same result type as the branch-wide query, but calls a different repository method;
    /// the repository decides which rows come back.
    /// </summary>
    public Task<IReadOnlyList<AvailableProductDto>> Handle(GetAvailableProductsQuery request, CancellationToken ct)
        => repo.GetAvailableProductsAsync(request.BranchOfficeId, ct);
}
