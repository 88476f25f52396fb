/*
 * Applies one stock change for a product status at a branch and records it as a movement. The
 * handler rejects non-positive quantities, resolves the product-status price id, and reads current
 * stock and the movement types. It then branches on the operation name: Entradas adds, Ajustes
 * overwrites, Salidas subtracts after checking there is enough stock. Each branch writes the stock
 * and a movement with before and after values, and one SaveChangesAsync call at the end persists
 * both.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Inventory.ExecuteStockOperation;

public sealed record ExecuteStockOperationCommand(
    Guid BranchOfficeId,
    Guid ProductId,
    Guid ProductStatusId,
    string OperationType,
    int Quantity,
    Guid UserId) : IRequest<Unit>;

public sealed class ExecuteStockOperationHandler : IRequestHandler<ExecuteStockOperationCommand, Unit>
{
    private readonly IInventoryRepository _repo;
    private readonly IUnitOfWork _uow;

    public ExecuteStockOperationHandler(IInventoryRepository repo, IUnitOfWork uow)
    {
        _repo = repo;
        _uow  = uow;
    }

    public async Task<Unit> Handle(ExecuteStockOperationCommand cmd, CancellationToken ct)
    {
        // Zero and negative quantities are rejected for every operation type, so a negative delta
        // only reaches AddStockAsync through the negation in Salidas.
        if (cmd.Quantity <= 0)
            throw new InvalidOperationException("La cantidad debe ser mayor a 0.");

        // The returned id keys the stock read, the stock write and the movement record.
        var pspId        = await _repo.EnsureProductStatusPriceAsync(cmd.ProductId, cmd.ProductStatusId, ct);
        var (_, current) = await _repo.GetStockAsync(cmd.BranchOfficeId, pspId, ct);

        var types   = await _repo.GetMovementTypesAsync(ct);
        int before  = current;

        switch (cmd.OperationType)
        {
            case "Entradas":
            {
                int after  = current + cmd.Quantity;
                // First throws if no movement type has exactly this name.
                var typeId = types.First(t => t.Name == "Entradas").Id;
                await _repo.AddStockAsync(cmd.BranchOfficeId, cmd.ProductId, pspId, cmd.Quantity, ct);
                await _repo.AddMovementAsync(cmd.ProductId, cmd.BranchOfficeId, cmd.UserId, typeId, pspId, cmd.Quantity, before, after, ct);
                break;
            }
            case "Ajustes":
            {
                // An adjustment replaces stock: with 10 on hand and Quantity 4, after is 4.
                int after  = cmd.Quantity;
                var typeId = types.First(t => t.Name == "Ajustes").Id;
                await _repo.SetStockAsync(cmd.BranchOfficeId, cmd.ProductId, pspId, cmd.Quantity, ct);
                await _repo.AddMovementAsync(cmd.ProductId, cmd.BranchOfficeId, cmd.UserId, typeId, pspId, cmd.Quantity, before, after, ct);
                break;
            }
            case "Salidas":
            {
                // With 10 on hand, Salidas of 3 gives after 7 and a delta of -3, while 11 throws
                // here before anything is written.
                if (cmd.Quantity > current)
                    throw new InvalidOperationException($"No se puede retirar {cmd.Quantity} unidades. Stock actual: {current}.");

                int after  = current - cmd.Quantity;
                var typeId = types.First(t => t.Name == "Salidas").Id;
                await _repo.AddStockAsync(cmd.BranchOfficeId, cmd.ProductId, pspId, -cmd.Quantity, ct);
                await _repo.AddMovementAsync(cmd.ProductId, cmd.BranchOfficeId, cmd.UserId, typeId, pspId, cmd.Quantity, before, after, ct);
                break;
            }
            default:
                throw new InvalidOperationException($"Tipo de operación desconocido: {cmd.OperationType}");
        }

        await _uow.SaveChangesAsync(ct);

        return Unit.Value;
    }
}
