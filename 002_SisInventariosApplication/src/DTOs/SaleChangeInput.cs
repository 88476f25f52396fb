namespace SisInventarios.Application.DTOs;

/// <summary>Datos para registrar un cambio de producto en una venta.</summary>
public record SaleChangeInput(Guid OldProductStatusPriceId, Guid NewProductStatusPriceId, Guid NewProductId, decimal PriceDifference);
