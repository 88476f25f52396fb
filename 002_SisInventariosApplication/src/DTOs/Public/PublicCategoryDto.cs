namespace SisInventarios.Application.DTOs.Public;

/// <summary>
/// DTO público de una Categoría + slogan + descripción.
/// </summary>
public sealed record PublicCategoryDto(
    string Slug,
    string Name,
    string? Slogan,
    string? ShortDescription,
    string IconKey,
    string? ColorHex,
    string? ImageBase,
    string? CoverBase,
    int ProductCount);
