/*
 * Immutable record types that carry public catalog data: a product's full detail, a generic page
 * of items, and a redirect target.
 */
using System.Collections.Generic;

namespace SisInventarios.Application.DTOs.Public;

/// <summary>
/// Related products reuse the card record, and all three nested lists are exposed read-only.
/// </summary>
public sealed record PublicProductDetailDto(
    string Slug,
    string Name,
    string CategorySlug,
    string CategoryName,
    string? ColorHex,
    string? IconKey,
    string? Slogan,
    string? ShortDescription,
    string? LongDescription,
    decimal Price,
    decimal? OldPrice,
    bool IsOnOffer,
    int DiscountPercent,
    string? OfferLabel,
    System.DateTime? OfferEndDate,
    string? BadgeName,
    string? BadgeColorHex,
    string? BadgeTextColorHex,
    string? CoreCode,
    string StockStatus,
    IReadOnlyList<PublicMediaDto> Media,
    IReadOnlyList<PublicSpecDto> Specs,
    IReadOnlyList<PublicProductCardDto> Related);

/// <summary>
/// Total is stored apart from Items, so it can differ from Items.Count.
/// </summary>
public sealed record PagedResult<T>(IReadOnlyList<T> Items, int Page, int PageSize, int Total);
public sealed record PublicRedirectDto(string? To, int Type);
