/*
 * Immutable record holding a web category's display, metadata and publication fields, together
 * with the id and name of the core category it is linked to.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebCategoryDto(
    Guid Id,
    Guid IdCategory,
    string CoreCategoryName,
    string Name,
    string Slug,
    string? Slogan,
    string? ShortDescription,
    string? LongDescription,
    string? HeroImagePath,
    string? HeroImageAlt,
    string? CoverImagePath,
    string? IconKey,
    string? ColorHex,
    string? MetaTitle,
    string? MetaDescription,
    bool IsPublished,
    int SortOrder,
    int PublishedProductCount,
    DateTime? CreateDate);
