/*
 * Request carrying only a branch office id, handled by GetAllBranchProductsHandler.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetAllBranchProducts;

public sealed record GetAllBranchProductsQuery(Guid BranchOfficeId)
    : IRequest<IReadOnlyList<AvailableProductDto>>;
