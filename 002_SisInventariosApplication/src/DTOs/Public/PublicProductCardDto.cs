/*
 * Immutable record with the data a public product card shows: name and category slugs, price with
 * optional old price and discount, badge colors, image and stock status.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicProductCardDto(
    string Slug,
    string Name,
    string CategorySlug,
    string CategoryName,
    string? Slogan,
    decimal Price,
    decimal? OldPrice,
    bool IsOnOffer,
    int DiscountPercent,
    string OfferLabel,
    string BadgeName,
    string BadgeColorHex,
    string BadgeTextColorHex,
    string ImageBase,
    string ColorHex,
    string IconKey,
    string StockStatus
);
