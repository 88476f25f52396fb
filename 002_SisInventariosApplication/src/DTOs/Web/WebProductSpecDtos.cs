/*
 * Immutable records for a product specification entry and a product option listing.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebProductSpecInput(
    string Label,
    string Value,
    string GroupName,
    int SortOrder);

public sealed record WebProductOptionDto(
    Guid Id,
    string Name,
    string WebCategoryName);
