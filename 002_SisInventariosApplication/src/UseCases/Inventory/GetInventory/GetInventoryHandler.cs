/*
 * Returns grouped inventory rows for a business as InventoryProductDto by delegating directly to
 * IInventoryRepository.GetAllGroupedAsync.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Inventory.GetInventory;

/// <summary>
/// BranchOfficeId is optional and defaults to null; it is forwarded unchanged, so the repository
/// decides how a missing branch affects the result.
/// </summary>
public sealed record GetInventoryQuery(Guid BusinessId, Guid? BranchOfficeId = null) : IRequest<IReadOnlyList<InventoryProductDto>>;

public sealed class GetInventoryHandler : IRequestHandler<GetInventoryQuery, IReadOnlyList<InventoryProductDto>>
{
    private readonly IInventoryRepository _repo;
    public GetInventoryHandler(IInventoryRepository repo) => _repo = repo;

    public Task<IReadOnlyList<InventoryProductDto>> Handle(GetInventoryQuery request, CancellationToken ct)
        => _repo.GetAllGroupedAsync(request.BusinessId, request.BranchOfficeId, ct);
}
