/*
 * Answers a GetAllBranchProductsQuery by passing its branch office id to the sale repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetAllBranchProducts;

public sealed class GetAllBranchProductsHandler(ISaleRepository repo)
    : IRequestHandler<GetAllBranchProductsQuery, IReadOnlyList<AvailableProductDto>>
{
    /// <summary>
    /// The repository task is returned directly instead of being awaited, so the caller receives
    /// that task itself.
    /// </summary>
    public Task<IReadOnlyList<AvailableProductDto>> Handle(GetAllBranchProductsQuery request, CancellationToken ct)
        => repo.GetAllBranchProductsAsync(request.BranchOfficeId, ct);
}
