using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.Common;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    private readonly AppDbContext _context;

    public PublicCatalogRepository(AppDbContext context)
    {
        _context = context;
    }

    private static string StockStatus(int stock)
    {
        if (stock <= 0)
        {
            return "out";
        }

        if (stock <= 3)
        {
            return "low";
        }

        return "in";
    }

    private IQueryable<WebProduct> VisibleProducts(Guid businessId) =>
        _context.WebProducts
            .AsNoTracking()
            .Where(p =>
                p.IdBussines == businessId &&
                p.IsActive &&
                p.IsPublished &&
                p.IdProductNavigation.State == true &&
                p.IdWebCategoryNavigation.IsActive &&
                p.IdWebCategoryNavigation.IsPublished);

    private static IQueryable<FlatRow> ToFlat(IQueryable<WebProduct> q) =>
        q.Select(p => new FlatRow
        {
            Slug = p.Slug,
            Name = p.Name,
            CategorySlug = p.IdWebCategoryNavigation.Slug,
            CategoryName = p.IdWebCategoryNavigation.Name,
            CategoryColor = p.IdWebCategoryNavigation.ColorHex,
            CategoryIcon = p.IdWebCategoryNavigation.IconKey,
            Slogan = p.Slogan,
            WebPrice = p.WebPrice,
            CorePrice = p.IdProductStatusPriceNavigation != null
                ? p.IdProductStatusPriceNavigation.Price
                : null,
            OfferPrice = p.OfferPrice,
            OfferStart = p.OfferStartDate,
            OfferEnd = p.OfferEndDate,
            OfferLabel = p.OfferLabel,
            BadgeName = p.IdWebBadgeNavigation != null ? p.IdWebBadgeNavigation.Name : null,
            BadgeColor = p.IdWebBadgeNavigation != null ? p.IdWebBadgeNavigation.ColorHex : null,
            BadgeText = p.IdWebBadgeNavigation != null ? p.IdWebBadgeNavigation.TextColorHex : null,
            ImageBase = p.WebProductMedia
                .Where(m => m.MediaType == WebMediaType.Image)
                .OrderByDescending(m => m.IsMain)
                .ThenBy(m => m.SortOrder)
                .Select(m => m.MediaPathBase)
                .FirstOrDefault(),
            Stock = p.IdProductNavigation.BranchOfficeInventories.Sum(b => b.Amount ?? 0)
        });

    private static PublicProductCardDto MapCard(FlatRow r, DateTime now)
    {
        var (price, originalPrice, isOffer, discount) = ComputePrice(r, now);
        return new PublicProductCardDto(
            r.Slug,
            r.Name,
            r.CategorySlug,
            r.CategoryName,
            r.Slogan,
            price,
            originalPrice,
            isOffer,
            discount,
            r.OfferLabel,
            r.BadgeName,
            r.BadgeColor,
            r.BadgeText,
            r.ImageBase,
            r.CategoryColor,
            r.CategoryIcon,
            StockStatus(r.Stock));
    }

    private static (decimal Price, decimal? Original, bool IsOffer, int Discount) ComputePrice(
        FlatRow r, DateTime now)
    {
        var basePrice = r.WebPrice ?? r.CorePrice ?? 0m;

        var isOffer =
            r.OfferPrice is > 0 &&
            r.OfferStart is not null && r.OfferStart <= now &&
            r.OfferEnd is not null && r.OfferEnd >= now &&
            r.OfferPrice < basePrice;

        if (isOffer)
        {
            var d = basePrice > 0
                ? (int)Math.Round((basePrice - r.OfferPrice!.Value) / basePrice * 100)
                : 0;
            return (r.OfferPrice!.Value, basePrice, true, d);
        }

        return (basePrice, null, false, 0);
    }

#if FOREIGN_SCHEMA // WebCategory has no Subtitle and PublicCategoryDto takes nine fields; GetCategoriesAsync stands in .CategoriesAndFooter.cs.
    public async Task<IReadOnlyList<PublicCategoryDto>> GetCategoriesAsync(
        Guid businessId, CancellationToken ct = default)
    {
        var rows = await _context.WebCategories
            .AsNoTracking()
            .Where(c => c.IdBussines == businessId && c.IsActive && c.IsPublished)
            .OrderBy(c => c.SortOrder)
            .ThenBy(c => c.Name)
            .Select(c => new PublicCategoryDto(
                c.Slug,
                c.Name,
                c.Subtitle,
                c.ColorHex,
                c.IconKey,
                c.WebProducts.Count(wp => wp.IdBussines == businessId && wp.IsActive && wp.IsPublished)))
            .ToListAsync(ct);

        return rows;
    }
#endif

#if FOREIGN_SCHEMA // Product has no Alias1/Alias2, WebBadge no Slug, WebProduct no CreatedAt, the card no Stock; GetProductsAsync stands in .Products.cs.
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
        CancellationToken ct = default)
    {
        var now = DateTime.Now;
        var q = VisibleProducts(businessId);

        if (!string.IsNullOrWhiteSpace(categorySlug))
        {
            q = q.Where(p => p.IdWebCategoryNavigation.Slug == categorySlug);
        }

        if (!string.IsNullOrWhiteSpace(search))
        {
            var s = search.Trim().ToLower();
            q = q.Where(p =>
                p.Name.ToLower().Contains(s) ||
                (p.Slogan != null && p.Slogan.ToLower().Contains(s)) ||
                (p.ShortDescription != null && p.ShortDescription.ToLower().Contains(s)) ||
                (p.IdProductNavigation.Alias1 != null && p.IdProductNavigation.Alias1.ToLower().Contains(s)) ||
                (p.IdProductNavigation.Alias2 != null && p.IdProductNavigation.Alias2.ToLower().Contains(s)));
        }

        if (!string.IsNullOrWhiteSpace(badgeSlug))
        {
            var bg = await _context.WebBadges
                .AsNoTracking()
                .Where(b => b.IdBussines == businessId && b.IsActive && b.Slug == badgeSlug)
                .Select(b => (int?)b.IdWebBadge)
                .FirstOrDefaultAsync(ct);

            if (bg is null)
            {
                return new PagedResult<PublicProductCardDto>(
                    Array.Empty<PublicProductCardDto>(), 0, page, pageSize);
            }

            var bgId = bg.Value;
            q = q.Where(p => p.IdWebBadge == bgId);
        }

        if (onlyOffers)
        {
            q = q.Where(p =>
                p.OfferPrice != null && p.OfferPrice > 0 &&
                p.OfferStartDate != null && p.OfferStartDate <= now &&
                p.OfferEndDate != null && p.OfferEndDate >= now);
        }

        if (minPrice is not null)
        {
            q = q.Where(p => (p.WebPrice ?? p.IdProductStatusPriceNavigation!.Price ?? 0) >= minPrice);
        }

        if (maxPrice is not null)
        {
            q = q.Where(p => (p.WebPrice ?? p.IdProductStatusPriceNavigation!.Price ?? 0) <= maxPrice);
        }

        q = (sort ?? "featured") switch
        {
            "price_asc" => q.OrderBy(p => p.WebPrice ?? p.IdProductStatusPriceNavigation!.Price ?? 0),
            "price_desc" => q.OrderByDescending(p => p.WebPrice ?? p.IdProductStatusPriceNavigation!.Price ?? 0),
            "name" => q.OrderBy(p => p.Name),
            "newest" => q.OrderByDescending(p => p.CreatedAt),
            _ => q.OrderBy(p => p.SortOrder).ThenBy(p => p.Name)
        };

        var all = await ToFlat(q).ToListAsync(ct);
        var cards = all.Select(r => MapCard(r, now)).ToList();

        if (inStock)
        {
            cards = cards.Where(c => c.Stock != "out").ToList();
        }

        var total = cards.Count;
        var skip = Math.Max(0, (page - 1) * pageSize);
        var paged = cards.Skip(skip).Take(pageSize).ToList<PublicProductCardDto>();

        return new PagedResult<PublicProductCardDto>(paged, total, page, pageSize);
    }
#endif

#if FOREIGN_SCHEMA // WebBadge has no Slug, BadgeType or IconKey; PublicBadgeDto takes five other fields.
    public async Task<IReadOnlyList<PublicBadgeDto>> GetBadgesAsync(
        Guid businessId, CancellationToken ct = default)
    {
        var list = await _context.WebBadges
            .AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IsActive)
            .OrderBy(b => b.SortOrder)
            .ThenBy(b => b.Name)
            .Select(b => new PublicBadgeDto(
                b.Slug,
                b.Name,
                b.BadgeType,
                b.ColorHex,
                b.TextColorHex,
                b.IconKey))
            .ToListAsync(ct);

        return list;
    }
#endif

    public async Task<IReadOnlyList<PublicBadgeDto>> GetBadgesAsync(
        Guid businessId, CancellationToken ct = default)
    {
        return await _context.WebBadges
            .AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IsActive)
            .OrderBy(b => b.SortOrder)
            .Select(b => new PublicBadgeDto(b.Name, b.ColorHex, b.TextColorHex, Slugifier.Slugify(b.Name), b.SortOrder))
            .ToListAsync(ct);
    }

    public async Task<IReadOnlyList<PublicProductCardDto>> GetFeaturedAsync(
        Guid businessId, int limit, int offset, CancellationToken ct = default)
    {
        var now = DateTime.Now;
        var q = VisibleProducts(businessId)
            .Where(p => p.IsFeatured)
            .OrderBy(p => p.SortOrder)
            .ThenBy(p => p.Name)
            .ThenBy(p => p.Slug)
            .Skip(offset)
            .Take(limit);

        var rows = await ToFlat(q).ToListAsync(ct);

        return rows
            .Select(r => MapCard(r, now))
            .ToList()
            .AsReadOnly();
    }

#if FOREIGN_SCHEMA // BusinessWebSettings is no entity of this model; GetSettingsAsync stands in .SettingsAndRedirects.cs.
    public async Task<PublicSettingsDto?> GetSettingsAsync(
        Guid businessId, CancellationToken ct = default)
    {
        var s = await _context.BusinessWebSettings
            .AsNoTracking()
            .Where(x => x.IdBusiness == businessId)
            .Select(x => new PublicSettingsDto(
                x.WhatsAppNumber,
                x.PhoneDisplay,
                x.PublicEmail,
                x.Address,
                x.City,
                x.Country,

                x.MapsUrl,
                x.InstagramUrl,
                x.FacebookUrl,
                x.TiktokUrl,
                x.YoutubeUrl,
                x.GeneralNote,
                x.BusinessHours))
            .FirstOrDefaultAsync(ct);

        return s;
    }
#endif

    private class FlatRow
    {
        public string Slug = "";
        public string Name = "";
        public string CategorySlug = "";
        public string CategoryName = "";
        public string? CategoryColor;
        public string? CategoryIcon;
        public string? Slogan;
        public decimal? WebPrice;
        public decimal? CorePrice;
        public decimal? OfferPrice;
        public DateTime? OfferStart;
        public DateTime? OfferEnd;
        public string? OfferLabel;
        public string? BadgeName;
        public string? BadgeColor;
        public string? BadgeText;
        public string? ImageBase;
        public int Stock;
    }
}
