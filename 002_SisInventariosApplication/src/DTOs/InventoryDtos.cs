namespace SisInventarios.Application.DTOs;

/// <summary>
/// Represents an inventory item: a product at a branch office in a given status.
/// </summary>
public record InventoryItemDto(
    Guid InventoryId,
    Guid ProductId,
    string ProductCode,
    string ProductName,
    Guid CategoryId,
    string CategoryName,
    Guid BranchOfficeId,
    string BranchOfficeName,
    Guid ProductStatusPriceId,
    string StatusName,
    decimal Price,
    decimal MinimunPrice,
    int Amount,
    DateTime? UpdateDate
);

/// <summary>
/// Represents a product at a branch office, with its total quantity and per-status details.
/// </summary>
public record InventoryProductDto(
    Guid ProductId,
    string ProductCode,
    string ProductName,
    string? ProductDescription,
    Guid CategoryId,
    string CategoryName,
    Guid BranchOfficeId,
    string BranchOfficeName,
    int TotalAmount,
    IReadOnlyList<InventoryStatusDetail> StatusDetails
);
