namespace SisInventarios.Application.DTOs.Web;

/// <summary>
/// Representa el resumen de un producto para el catálogo público de la web.
/// Incluye campos del Core para mostrar Nombre Comercial, Precio y Status.
/// </summary>
public sealed record WebProductDto(
    Guid     Id,
    Guid     IdWebCategory,
    string   WebCategoryName,
    string   WebCategoryColorHex,
    string   WebCategoryIconKey,
    Guid     IdProduct,
    string?  CoreProductName,    // Nombre comercial del producto
    string?  CoreProductCode,    // Código interno del producto
    Guid?    IdProductStatusPrice,
    string?  CoreStatusName,     // Label comercial del status
    decimal? CorePrice,
    decimal? CoreMinimumPrice,
    string   Name,
    string   Slug,
    string?  Slogan,
    string?  ShortDescription,
    string?  LongDescription,
    decimal? WebPrice,
    decimal? OfferPrice,
    DateTime? OfferStartDate,
    DateTime? OfferEndDate,
    string?  OfferLabel,
    Guid?    IdWebBadge,
    string?  BadgeName,
    bool     IsFeatured,
    string?  MetaTitle,
    string?  MetaDescription,
    bool     IsPublished,
    int      SortOrder,
    DateTime? CreateDate);
