/*
 * Immutable record of the editable web category fields. Unlike WebCategoryDto, it has no Id,
 * publication flag, product count or creation date.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebCategoryInput(
    Guid IdCategory,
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
    int SortOrder);
