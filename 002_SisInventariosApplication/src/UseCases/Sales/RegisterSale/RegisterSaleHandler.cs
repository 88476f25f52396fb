/*
 * Checks a RegisterSaleCommand and, if the checks pass, forwards all of its fields to the sale
 * repository in one call; a failed check throws InvalidOperationException and the repository is
 * never called.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Sales.RegisterSale;

public sealed class RegisterSaleHandler(ISaleRepository repo) : IRequestHandler<RegisterSaleCommand, Unit>
{
    public async Task<Unit> Handle(RegisterSaleCommand cmd, CancellationToken ct)
    {
        if (cmd.Lines.Count == 0)
            throw new InvalidOperationException("La venta debe tener al menos un producto.");

        // A total of 0.01 or less skips the payment checks, so such a sale may register with no
        // payments.
        if (cmd.Total > 0.01m)
        {
            if (cmd.Payments.Count == 0)
                throw new InvalidOperationException("Debe seleccionar al menos una forma de pago.");
            var sum = cmd.Payments.Sum(p => p.Amount);
            // Allows a difference of 0.01 either way: a total of 100.00 passes with payments
            // summing to 99.99 and fails with 99.98.
            if (Math.Abs(sum - cmd.Total) > 0.01m)
                throw new InvalidOperationException($"La suma de pagos ({sum:N2}) no coincide con el total ({cmd.Total:N2}).");
        }

        await repo.RegisterSaleAsync(
            cmd.BranchOfficeId, cmd.UserId,
            cmd.CustomerName, cmd.Phone, cmd.BillNumber, cmd.GuideNumber, cmd.Observation,
            cmd.Total, cmd.Lines, cmd.Payments, cmd.Change, cmd.Repair, cmd.RequestId, ct);
        return Unit.Value;
    }
}
