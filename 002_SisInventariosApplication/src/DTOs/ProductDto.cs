/*
 * Carries a product, its category id and name, and a read-only list of its per-status prices as
 * ProductStatusPriceDto entries.
 */
namespace SisInventarios.Application.DTOs;

public record ProductDto(
    Guid Id,
    Guid CategoryId,
    string CategoryName,
    string? Code,
    string Name,
    string? Description,
    DateTime? CreateDate,
    IReadOnlyList<ProductStatusPriceDto> Prices
);
