/*
 * Request holding one branch office id, answered with AvailableProductDto items by
 * GetAvailableProductsHandler.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetAvailableProducts;

public sealed record GetAvailableProductsQuery(Guid BranchOfficeId)
    : IRequest<IReadOnlyList<AvailableProductDto>>;
