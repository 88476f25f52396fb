/*
 * Immutable record for one request line: product, status, category, amount and prices.
 */
namespace SisInventarios.Application.DTOs;

public record RequestDetailDto(Guid Id, Guid ProductStatusPriceId, Guid ProductId, string ProductCode, string ProductName, string StatusName, string CategoryName, int Amount, decimal PriceUnit, decimal SubTotal);
