/*
 * Fetches one optional product id from the sale repository, and takes no input from the query.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Sales.GetRepairProductId;

public sealed class GetRepairProductIdHandler(ISaleRepository repo)
    : IRequestHandler<GetRepairProductIdQuery, Guid?>
{
    /// <summary>
    /// When the repository yields null, that null reaches the caller unchanged.
    /// </summary>
    public Task<Guid?> Handle(GetRepairProductIdQuery request, CancellationToken ct)
        => repo.GetRepairProductIdAsync(ct);
}
