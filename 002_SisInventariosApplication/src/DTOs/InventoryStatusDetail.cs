namespace SisInventarios.Application.DTOs;

/// <summary>
/// DTO para la vista de inventario: representa el precio de un producto
/// para un estado específico en la sucursal.
/// </summary>
public record InventoryStatusDetail(
    Guid       ProductStatusPriceId,
    Guid       ProductStatusId,
    string     StatusName,
    decimal    Price,
    decimal    MinimunPrice,
    int        Amount
);
