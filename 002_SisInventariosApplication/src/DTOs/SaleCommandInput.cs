/*
 * Defines immutable input records for a sale's product lines and its payments.
 */
namespace SisInventarios.Application.DTOs;

/// <summary>
/// ComboId defaults to null and StockQuantity to zero when callers omit them.
/// </summary>
public record SaleLineInput(
    Guid ProductStatusPriceId,
    Guid ProductId,
    int Quantity,
    decimal UnitPrice,
    decimal CatalogPrice,
    Guid? ComboId = null,
    int StockQuantity = 0);

public record SalePaymentInput(
    Guid TypePaymentId,
    decimal Amount,
    decimal InterestPercentage,
    int QuotaCount);
