/*
 * Gets the TodaySaleDto list for one branch office from the sale repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.GetTodaySales;

public sealed class GetTodaySalesHandler(ISaleRepository repo)
    : IRequestHandler<GetTodaySalesQuery, IReadOnlyList<TodaySaleDto>>
{
    /// <summary>
    /// Because this method is async and awaits the call, a synchronous throw from the repository is
    /// also delivered through the returned task.
    /// </summary>
    public async Task<IReadOnlyList<TodaySaleDto>> Handle(GetTodaySalesQuery query, CancellationToken ct)
        => await repo.GetTodaySalesAsync(query.BranchOfficeId, ct);
}
