/*
 * Request to add one movement of Amount to a SmallBox, typed by TypeSmallBoxId.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.AddSmallBoxMovement;

public sealed record AddSmallBoxMovementCommand(
    Guid    SmallBoxId,
    Guid    TypeSmallBoxId,
    decimal Amount,
    string? Detail,
    Guid    UserId) : IRequest<Unit>;
