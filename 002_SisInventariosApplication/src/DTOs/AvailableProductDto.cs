/*
 * Positional record with the ids, descriptive names, Price, MinimunPrice and Stock count of one
 * product entry; its properties are init-only.
 */
namespace SisInventarios.Application.DTOs;

public record AvailableProductDto(
    Guid BranchOfficeInventoryId,
    Guid ProductStatusPriceId,
    Guid ProductId,
    string Code,
    string Name,
    string? Description,
    string CategoryName,
    string StatusName,
    decimal Price,
    decimal MinimunPrice,
    int Stock);
