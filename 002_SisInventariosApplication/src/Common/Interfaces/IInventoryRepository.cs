/*
 * Declares inventory data access keyed by branch office and product status price. It covers
 * listing stock, reading and changing a single stock row, recording movements, and reading
 * movement types and history.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IInventoryRepository
{
    Task<IReadOnlyList<InventoryItemDto>> GetAllAsync(Guid businessId, CancellationToken ct = default);
    Task<IReadOnlyList<InventoryProductDto>> GetAllGroupedAsync(Guid businessId, Guid? branchOfficeId = null, CancellationToken ct = default);

    Task<Guid> EnsureProductStatusPriceAsync(Guid productId, Guid productStatusId, CancellationToken ct = default);
    Task<IReadOnlyList<ProductStatusPriceOptionDto>> GetProductOptionsForBranchAsync(Guid branchOfficeId, Guid productStatusId, Guid businessId, CancellationToken ct = default);
    /// <summary>
    /// RowId is nullable while Amount is not, so a caller can get an amount back without a row id.
    /// </summary>
    Task<(Guid? RowId, int Amount)> GetStockAsync(Guid branchOfficeId, Guid productStatusPriceId, CancellationToken ct = default);
    /// <summary>
    /// AddStockAsync takes a quantity and SetStockAsync takes a new amount; both identify the row
    /// by branch, product and product status price.
    /// </summary>
    Task AddStockAsync(Guid branchOfficeId, Guid productId, Guid productStatusPriceId, int quantity, CancellationToken ct = default);
    Task SetStockAsync(Guid branchOfficeId, Guid productId, Guid productStatusPriceId, int newAmount, CancellationToken ct = default);
    /// <summary>
    /// The caller passes the stock level before and after the change alongside the amount, along
    /// with the movement type and user id.
    /// </summary>
    Task AddMovementAsync(Guid productId, Guid branchOfficeId, Guid userId, Guid typeMovementId,
        Guid productStatusPriceId, int amount, int before, int after, CancellationToken ct = default);

    Task<IReadOnlyList<TypeMovementInventoryDto>> GetMovementTypesAsync(CancellationToken ct = default);
    Task<IReadOnlyList<MovementHistoryDto>> GetMovementHistoryAsync(Guid businessId, Guid? branchOfficeId = null, CancellationToken ct = default);
}
