/*
 * Immutable report records: observation entries, per-category sales totals, and an inventory
 * report that holds its lines plus a total quantity.
 */
namespace SisInventarios.Application.DTOs.Reports;

/// <summary>
/// BillId defaults to null, so callers may omit it.
/// </summary>
public record ObservationDto(
    string Type,
    string Description,
    decimal Amount,
    DateTime Date,
    Guid? BillId = null
);

public record CategorySalesDto(
    string CategoryName,
    int Quantity,
    decimal Total
);

public record InventoryReportLineDto(
    string BranchName,
    string Code,
    string ProductName,
    string Description,
    decimal Price,
    string StatusName,
    string CategoryName,
    int Quantity
);

/// <summary>
/// TotalQuantity is passed in separately; the record does not compute it from Lines.
/// </summary>
public record InventoryReportDto(
    IReadOnlyList<InventoryReportLineDto> Lines,
    int TotalQuantity
);
