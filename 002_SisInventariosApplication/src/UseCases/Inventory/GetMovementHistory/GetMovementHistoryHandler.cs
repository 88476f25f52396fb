/*
 * Returns the movement history for a business, optionally for one branch, straight from
 * IInventoryRepository.GetMovementHistoryAsync with no further processing.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Inventory.GetMovementHistory;

/// <summary>
/// A null BranchOfficeId is passed through as is; the handler adds no default branch, filtering or
/// ordering of its own.
/// </summary>
public sealed record GetMovementHistoryQuery(
    Guid BusinessId,
    Guid? BranchOfficeId = null) : IRequest<IReadOnlyList<MovementHistoryDto>>;

public sealed class GetMovementHistoryHandler : IRequestHandler<GetMovementHistoryQuery, IReadOnlyList<MovementHistoryDto>>
{
    private readonly IInventoryRepository _repo;

    public GetMovementHistoryHandler(IInventoryRepository repo) => _repo = repo;

    public Task<IReadOnlyList<MovementHistoryDto>> Handle(GetMovementHistoryQuery request, CancellationToken ct) =>
        _repo.GetMovementHistoryAsync(request.BusinessId, request.BranchOfficeId, ct);
}
