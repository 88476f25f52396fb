/*
 * Request to overwrite a SmallBox's balance with NewBalance, recorded under UserId.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.AdjustSmallBoxBalance;

public sealed record AdjustSmallBoxBalanceCommand(
    Guid    SmallBoxId,
    decimal NewBalance,
    Guid    UserId) : IRequest<Unit>;
