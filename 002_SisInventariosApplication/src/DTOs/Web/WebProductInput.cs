namespace SisInventarios.Application.DTOs.Web;

/// <summary>Entrada para crear o editar un producto web (B2B).</summary>
public sealed record WebProductInput(
    Guid IdWebCategory,
    Guid IdProduct,
    Guid? IdProductStatusPrice,
    string? Name,
    string Slug,
    string? Slogan,
    string? ShortDescription,
    string? LongDescription,
    decimal? WebPrice,
    decimal? OfferPrice,
    DateTime? OfferStartDate,
    DateTime? OfferEndDate,
    string? OfferLabel,
    Guid? IdWebBadge,
    bool IsFeatured,
    string? MetaTitle,
    string? MetaDescription,
    int SortOrder);
