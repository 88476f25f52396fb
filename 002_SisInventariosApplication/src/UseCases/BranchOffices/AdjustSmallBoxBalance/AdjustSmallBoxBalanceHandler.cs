/*
 * Sets a SmallBox's balance directly to a given value. It logs the change under the adjustment
 * movement type with a fixed detail text, and commits in one SaveChangesAsync.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.AdjustSmallBoxBalance;

public sealed class AdjustSmallBoxBalanceHandler : IRequestHandler<AdjustSmallBoxBalanceCommand, Unit>
{
    private readonly ISmallBoxRepository      _repo;
    private readonly ITypeSmallBoxRepository  _typeRepo;
    private readonly IUnitOfWork              _uow;

    public AdjustSmallBoxBalanceHandler(
        ISmallBoxRepository repo,
        ITypeSmallBoxRepository typeRepo,
        IUnitOfWork uow)
    {
        _repo     = repo;
        _typeRepo = typeRepo;
        _uow      = uow;
    }

    public async Task<Unit> Handle(AdjustSmallBoxBalanceCommand cmd, CancellationToken ct)
    {
        // The type comes from the repository, not from the command, so callers cannot choose it.
        var adjustTypeId = await _typeRepo.GetAdjustmentTypeAsync(ct);

        await _repo.UpdateBalanceAsync(cmd.SmallBoxId, cmd.NewBalance, ct);
        // Here the history amount is the new balance itself, unlike AddSmallBoxMovementHandler,
        // which logs the moved amount.
        await _repo.AddHistoryRecordAsync(
            cmd.SmallBoxId,
            adjustTypeId,
            cmd.NewBalance,
            "SE MODIFICO CANTIDAD ACTUAL EN CAJA.",
            cmd.UserId,
            ct);

        await _uow.SaveChangesAsync(ct);
        return Unit.Value;
    }
}
