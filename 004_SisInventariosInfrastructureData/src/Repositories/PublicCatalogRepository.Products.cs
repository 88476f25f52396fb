/*
 * Returns one page of public product cards for a business. Optional filters are composed on the
 * VisibleProducts query. A badge filter is first resolved from its slug in memory. Each product is
 * then projected with an effective price and a total stock, so the price and stock filters and the
 * price sorts work on those computed values. The total is counted after all filters and before
 * paging. The page is flattened and mapped to cards with the same `now`.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Domain.Enums;
using SisInventarios.Application.Common;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<PagedResult<PublicProductCardDto>> GetProductsAsync(
        Guid businessId,
        string? categorySlug,
        string? search,
        bool onlyOffers,
        string sort,
        decimal? minPrice,
        decimal? maxPrice,
        bool inStock,
        string? badgeSlug,
        int page,
        int pageSize,
        CancellationToken ct)
    {
        var now = DateTime.Now;
        var q = VisibleProducts(businessId);

        // Matches on the category's slug through the navigation, so it costs no separate lookup.
        if (!string.IsNullOrWhiteSpace(categorySlug))
            q = q.Where(p => p.IdWebCategoryNavigation.Slug == categorySlug);

        if (!string.IsNullOrWhiteSpace(badgeSlug))
        {
            // Active badges are loaded into memory because Slugify runs in .NET and cannot be
            // translated to SQL. The first badge whose slugified name equals the trimmed slug
            // wins.
            var slug = badgeSlug.Trim();
            var badges = await _context.WebBadges.AsNoTracking()
                .Where(b => b.IdBussines == businessId && b.IsActive)
                .Select(b => new { b.IdWebBadge, b.Name })
                .ToListAsync(ct);
            var idBadge = badges.FirstOrDefault(b => Slugifier.Slugify(b.Name) == slug)?.IdWebBadge;
            // An unknown badge slug yields an empty page with total 0, and the product query never
            // runs.
            if (idBadge == null)
                return new PagedResult<PublicProductCardDto>(Array.Empty<PublicProductCardDto>(), page, pageSize, 0);
            q = q.Where(p => p.IdWebBadge == idBadge);
        }

        if (!string.IsNullOrWhiteSpace(search))
        {
            // Lowercasing both sides gives a case-insensitive substring search over the name,
            // slogan, short description and category name. Null slogans and short descriptions are
            // skipped.
            var s = search.Trim().ToLower();
            q = q.Where(p =>
                p.Name.ToLower().Contains(s) ||
                (p.Slogan != null && p.Slogan.ToLower().Contains(s)) ||
                (p.ShortDescription != null && p.ShortDescription.ToLower().Contains(s)) ||
                p.IdWebCategoryNavigation.Name.ToLower().Contains(s));
        }

        // Keeps only products whose offer window, inclusive at both ends, contains now.
        if (onlyOffers)
            q = q.Where(p => p.OfferPrice != null
                             && p.OfferStartDate <= now && p.OfferEndDate >= now);

        // The offer price is used only if it is positive, in its window and below the base price.
        // The base price is WebPrice, else the status price, else 0. Example: WebPrice null,
        // status price 120 and offer 100 gives 100, while an offer of 130 gives 120. Stock sums
        // every branch inventory amount, with null counted as 0.
        var priced = q.Select(p => new
        {
            P = p,
            EffectivePrice = p.OfferPrice != null && p.OfferPrice > 0
                  && p.OfferStartDate <= now && p.OfferEndDate >= now
                  && p.OfferPrice < (p.WebPrice ?? (p.IdProductStatusPriceNavigation != null ? p.IdProductStatusPriceNavigation.Price : null) ?? 0m)
                      ? p.OfferPrice!.Value
                      : (p.WebPrice ?? (p.IdProductStatusPriceNavigation != null ? p.IdProductStatusPriceNavigation.Price : null) ?? 0m),
            Stock = p.IdProductNavigation.BranchOfficeInventories.Sum(b => b.Amount ?? 0)
        });
        // Both price bounds are inclusive and compare against the effective price, not the list
        // price.
        if (minPrice.HasValue) priced = priced.Where(x => x.EffectivePrice >= minPrice.Value);
        if (maxPrice.HasValue) priced = priced.Where(x => x.EffectivePrice <= maxPrice.Value);
        if (inStock) priced = priced.Where(x => x.Stock > 0);

        // Counted before Skip and Take, so the total covers every matching product.
        var total = await priced.CountAsync(ct);
        // An unrecognised sort value falls back to featured first, then SortOrder, then name.
        var ordered = sort switch
        {
            "price_asc" => priced.OrderBy(x => x.EffectivePrice),
            "price_desc" => priced.OrderByDescending(x => x.EffectivePrice),
            "newest" => priced.OrderByDescending(x => x.P.CreateDate),
            "name" => priced.OrderBy(x => x.P.Name),
            _ => priced.OrderByDescending(x => x.P.IsFeatured).ThenBy(x => x.P.SortOrder).ThenBy(x => x.P.Name)
        };

        // Slug is added as the last key so products that tie on the sort stay in a fixed order
        // from page to page. Example: page 3 with pageSize 12 skips 24 rows.
        var rows = await ToFlat(ordered.ThenBy(x => x.P.Slug).Skip((page - 1) * pageSize).Take(pageSize).Select(x => x.P))
            .ToListAsync(ct);

        return new PagedResult<PublicProductCardDto>(rows.Select(r => MapCard(r, now)).ToList().AsReadOnly(), page, pageSize, total);
    }
}
