/*
 * Holds one price row for a product status with Price and MinimunPrice; ProductDto collects these
 * in Prices.
 */
namespace SisInventarios.Application.DTOs;

public record ProductStatusPriceDto(
    Guid Id,
    Guid ProductStatusId,
    string ProductStatusName,
    decimal Price,
    decimal MinimunPrice
);
