/*
 * Request naming one branch office, answered with TodaySaleDto items by GetTodaySalesHandler.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetTodaySales;

public sealed record GetTodaySalesQuery(Guid BranchOfficeId)
    : IRequest<IReadOnlyList<TodaySaleDto>>;
