/*
 * Applies a money movement to a SmallBox. It loads the box and the movement type, then adds or
 * subtracts the amount according to the type. It writes the new balance and a history row, and
 * commits both with one SaveChangesAsync. A missing box or type, or a withdrawal above the
 * balance, throws InvalidOperationException before anything is written.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.AddSmallBoxMovement;

public sealed class AddSmallBoxMovementHandler : IRequestHandler<AddSmallBoxMovementCommand, Unit>
{
    private readonly ISmallBoxRepository     _repo;
    private readonly ITypeSmallBoxRepository _typeRepo;
    private readonly IUnitOfWork             _uow;

    public AddSmallBoxMovementHandler(
        ISmallBoxRepository repo,
        ITypeSmallBoxRepository typeRepo,
        IUnitOfWork uow)
    {
        _repo     = repo;
        _typeRepo = typeRepo;
        _uow      = uow;
    }

    public async Task<Unit> Handle(AddSmallBoxMovementCommand request, CancellationToken cancellationToken)
    {
        var smallBox = await _repo.GetByIdAsync(request.SmallBoxId, cancellationToken)
            ?? throw new InvalidOperationException("Caja no encontrada.");

        var typeEntity = await _typeRepo.GetByIdAsync(request.TypeSmallBoxId, cancellationToken)
            ?? throw new InvalidOperationException("Tipo de movimiento no encontrado.");

        decimal newAmount;

        // Only the exact string "+" counts as an entry, and any other Type value is treated as a
        // withdrawal. Example: a balance of 100 with a withdrawal of 30 gives 70, while a
        // withdrawal of 130 throws.
        if (typeEntity.Type == "+")
        {
            // Entrada de dinero — aumenta el SmallBox.Amount actual
            newAmount = smallBox.Amount + request.Amount;
        }
        else
        {
            // Retiro — no se puede retirar más de lo disponible
            if (request.Amount > smallBox.Amount)
                throw new InvalidOperationException("No se puede retirar más del monto disponible en caja.");
            
            newAmount = smallBox.Amount - request.Amount;
        }

        await _repo.UpdateBalanceAsync(request.SmallBoxId, newAmount, cancellationToken);
        // The history row stores the requested amount, not the resulting balance.
        await _repo.AddHistoryRecordAsync(
            request.SmallBoxId,
            request.TypeSmallBoxId,
            request.Amount,
            request.Detail,
            request.UserId,
            cancellationToken);

        // The balance and history changes are persisted together only here.
        await _uow.SaveChangesAsync(cancellationToken);
        return Unit.Value;
    }
}
