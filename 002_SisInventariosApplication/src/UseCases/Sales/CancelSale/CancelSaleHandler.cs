/*
 * Cancels a sale through the sale repository's CancelSaleAsync, passing bill id then user id, and
 * returns Unit.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Sales.CancelSale;

public sealed class CancelSaleHandler : IRequestHandler<CancelSaleCommand, Unit>
{
    private readonly ISaleRepository _repo;

    public CancelSaleHandler(ISaleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(CancelSaleCommand cmd, CancellationToken ct)
    {
        // Both ids are Guids, so swapping them would still compile.
        await _repo.CancelSaleAsync(cmd.BillId, cmd.UserId, ct);
        return Unit.Value;
    }
}
