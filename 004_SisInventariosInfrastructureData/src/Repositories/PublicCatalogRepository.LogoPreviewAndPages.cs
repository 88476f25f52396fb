using Microsoft.EntityFrameworkCore;
using SkiaSharp;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.Common;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<byte[]?> GetLogoAsync(Guid businessId, int maxWidth = 0, CancellationToken ct = default)
    {
        var logo = await _context.Businesses.AsNoTracking()
            .Where(b => b.IdBussines == businessId)
            .Select(b => b.LogoData)!
            .FirstOrDefaultAsync(ct);

        if (logo == null || logo.Length == 0 || maxWidth <= 0) return logo;

        try
        {
            using var bitmap = SKBitmap.Decode(logo);
            if (bitmap == null || bitmap.Width <= maxWidth) return logo;

            var ratio = (double)maxWidth / bitmap.Width;
            var newHeight = (int)(bitmap.Height * ratio);
            using var resized = bitmap.Resize(new SKImageInfo(maxWidth, newHeight), SKSamplingOptions.Default);
            if (resized == null) return logo;
            using var image = SKImage.FromBitmap(resized);
            using var data = image.Encode(SKEncodedImageFormat.Png, 90);
            return data.ToArray();
        }
        catch
        {
            // If decoding fails (corrupt source), return original blob.
            return logo;
        }
    }

#if FOREIGN_SCHEMA // WebHomeStatBoxes, WebHomeBrands and OrderIndex are another schema; GetHomeAsync stands in .Home.cs.
    public async Task<PublicHomeDto?> GetHomeAsync(Guid businessId, CancellationToken ct = default)
    {
        var config = await _context.WebHomeConfigs.AsNoTracking()
            .Where(c => c.IdBussines == businessId)
            .FirstOrDefaultAsync(ct);
        if (config == null) return null;

        var statBoxes = (await _context.WebHomeStatBoxes.AsNoTracking()
            .Where(s => s.IdBussines == businessId)
            .OrderBy(s => s.OrderIndex)
            .Select(s => new PublicStatBox(s.Value, s.Label ?? ""))
            .ToListAsync(ct))
            .Where(s => !string.IsNullOrWhiteSpace(s.Value))
            .ToList();

        var slides = await _context.WebHomeSlides.AsNoTracking()
            .Where(s => s.IdBussines == businessId)
            .OrderBy(s => s.OrderIndex)
            .ToListAsync(ct);
        var slideProductIds = slides.Where(s => s.WebProductId.HasValue).Select(s => s.WebProductId!.Value).Distinct().ToList();
        var slugById = slideProductIds.Count == 0
            ? new Dictionary<Guid, string>()
            : await _context.WebProducts.AsNoTracking()
                .Where(p => p.IdBussines == businessId && slideProductIds.Contains(p.IdWebProduct))
                .ToDictionaryAsync(p => p.IdWebProduct, p => p.Slug, ct);

        var slideDtos = slides.Select(s =>
        {
            string? linkUrl = s.LinkUrl;
            if (s.WebProductId.HasValue && slugById.TryGetValue(s.WebProductId.Value, out var slug) && !string.IsNullOrWhiteSpace(slug))
                linkUrl = $"/producto/{slug}";
            return new PublicSlideDto(s.ImagePath, s.Title, s.Subtitle, s.CtaLabel, linkUrl);
        }).ToList();

        IReadOnlyList<PublicBrandDto> brands = await _context.WebHomeBrands.AsNoTracking()
            .Where(b => b.IdBussines == businessId)
            .OrderBy(b => b.OrderIndex)
            .Where(b => b.Name != null && b.Name != "")
            .Select(b => new PublicBrandDto(b.Name!, null, b.LinkUrl))
            .ToListAsync(ct);

        return new PublicHomeDto(
            config.HeroEyebrow,
            config.HeroTitle,
            config.HeroDescription,
            config.HeroCtaLabel,
            config.HeroCtaUrl,
            config.HeroBackgroundImagePath,
            config.HeroIconKey,
            statBoxes,
            config.BrandsEnabled,
            config.BrandsTitle,
            brands,
            slideDtos);
    }
#endif

    public async Task<PublicHomeDto?> BuildHomeFromDraftAsync(Guid businessId, SisInventarios.Application.DTOs.Web.WebHomeConfigInput draft, CancellationToken ct = default)
    {
        var stats = draft.StatBoxes.Where(s => !string.IsNullOrWhiteSpace(s.Value))
            .Select(s => new PublicStatBox(s.Value, s.Label ?? "")).ToList();

        var brands = draft.Brands.Where(b => !string.IsNullOrWhiteSpace(b.Name))
            .Select(b => new PublicBrandDto(b.Name!, null, b.LinkUrl)).ToList();

        var draftSlides = draft.Slides.Where(s => !string.IsNullOrWhiteSpace(s.ImagePath)).ToList();
        var productIds = draftSlides.Where(s => s.WebProductId.HasValue)
            .Select(s => s.WebProductId!.Value).Distinct().ToList();
        var slugById = productIds.Count == 0
            ? new Dictionary<Guid, string>()
            : await _context.WebProducts.AsNoTracking()
                .Where(p => p.IdBussines == businessId && productIds.Contains(p.IdWebProduct))
                .ToDictionaryAsync(p => p.IdWebProduct, p => p.Slug, ct);

        var slideDtos = draftSlides.Select(s =>
        {
            string? linkUrl = SafeUrl(s.LinkUrl);
            if (s.WebProductId.HasValue && slugById.TryGetValue(s.WebProductId.Value, out var slug) && !string.IsNullOrWhiteSpace(slug))
                linkUrl = $"/producto/{slug}";
            return new PublicSlideDto(s.ImagePath, s.Title, s.Subtitle, s.CtaLabel, linkUrl);
        }).ToList();

        return new PublicHomeDto(
            draft.HeroEyebrow,
            draft.HeroTitle,
            draft.HeroDescription,
            draft.HeroCtaLabel,
            draft.HeroCtaUrl,
            draft.HeroBackgroundImagePath,
            draft.HeroIconKey,
            stats.AsReadOnly(),
            draft.BrandsEnabled,
            draft.BrandsTitle,
            brands.AsReadOnly(),
            slideDtos.AsReadOnly());
    }

    // A LinkUrl is shown as a live link, so only accept relative URLs and
    // absolute http(s) ones - never a javascript:/data: URL that would run on the host origin.
    private static string? SafeUrl(string? url)
    {
        if (string.IsNullOrWhiteSpace(url)) return null;
        url = url.Trim();
        if (url.StartsWith('/')) return url;
        return Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            ? url
            : null;
    }

    public Task<PublicPageDto?> GetPageBySlugAsync(Guid businessId, string slug, CancellationToken ct = default) =>
        _context.WebPages.AsNoTracking()
            .Where(p => p.IdBussines == businessId && p.Slug == slug && p.IsPublished)
            .Select(p => new PublicPageDto(p.Slug, p.Title, p.MetaTitle, p.MetaDescription, p.LongDescription, (int)p.PageType))
            .FirstOrDefaultAsync(ct);

#if FOREIGN_SCHEMA // Branches, WebBranchDetails, WebBranchSocials, BranchSummaryComposer are another schema; the branch members stand in .Branches.cs.
    public async Task<IReadOnlyList<PublicBranchDto>> GetBranchesAsync(Guid businessId, CancellationToken ct = default)
    {
        var rows = await _context.Branches.AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.ShowOnWeb && b.IsActive)
            .OrderByDescending(b => b.IsPrincipal)
            .ThenBy(b => b.Name)
            .Select(b => new { b.IdBranche, b.Name, b.Phone, b.Address, b.IsPrincipal, b.ImagePath })
            .ToListAsync(ct);

        var ids = rows.Select(r => r.IdBranche).ToList();
        var socialLinks = ids.Count == 0
            ? new List<WebBranchSocial>()
            : await _context.WebBranchSocials.AsNoTracking()
                .Where(x => x.IseBusinessId == businessId && ids.Contains(x.IduBranche))
                .Where(s => s.Url != null && s.Url != "")
                .OrderBy(x => x.SortOrder)
                .ToListAsync(ct);
        var socialsByBranch = socialLinks
            .GroupBy(x => x.IduBranche)
            .ToDictionary(
                g => g.Key,
                g => (IReadOnlyList<PublicSocialLinkDto>)g
                    .Select(x => new PublicSocialLinkDto(x.Url!, x.PlatformKey))
                    .ToList());

        var branches = await _context.WebBranchDetails.AsNoTracking()
            .Where(d => d.IseBusinessId == businessId && ids.Contains(d.IduBranche))
            .Select(d => new
            {
                d.IduBranche, d.Slogan, d.MapEmbedUrl, d.MapLinkUrl,
                d.OperatingHours, d.SummaryBody
            })
            .ToListAsync(ct);
        var branchByBranch = branches.ToDictionary(d => d.IduBranche);

        return rows.Select(r =>
        {
            IReadOnlyList<PublicSocialLinkDto> links = socialsByBranch.TryGetValue(r.IdBranche, out var l) ? l : Array.Empty<PublicSocialLinkDto>();
            PublicBranchDetailDto? detail = null;
            if (branchByBranch.TryGetValue(r.IdBranche, out var d))
                detail = new PublicBranchDetailDto(r.IdBranche, r.Name, d.Slogan, r.IsPrincipal,
                    r.Phone ?? "", r.Address ?? "", d.MapEmbedUrl, d.MapLinkUrl,
                    BranchSummaryComposer.Compose(d.SummaryBody, d.OperatingHours) ?? d.OperatingHours,
                    r.ImagePath,
                    links);
            return new PublicBranchDto(r.IdBranche, r.Name, d?.Slogan, r.IsPrincipal, r.Phone ?? "", r.Address ?? "", d?.MapEmbedUrl, d?.MapLinkUrl, d?.OperatingHours, r.ImagePath, links, detail);
        }).ToList().AsReadOnly();
    }

    public async Task<PublicBranchDetailDto?> GetBranchByIdAsync(Guid businessId, Guid branchId, CancellationToken ct = default)
    {
        var branch = await _context.Branches.AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IdBranche == branchId && b.ShowOnWeb && b.IsActive)
            .Select(b => new { b.IdBranche, b.Name, b.Phone, b.Address, b.IsPrincipal, b.ImagePath })
            .FirstOrDefaultAsync(ct);
        if (branch == null) return null;

        var detail = await _context.WebBranchDetails.AsNoTracking()
            .Where(d => d.IseBusinessId == businessId && d.IduBranche == branchId)
            .Select(d => new { d.Slogan, d.MapEmbedUrl, d.MapLinkUrl, d.OperatingHours, d.SummaryBody })
            .FirstOrDefaultAsync(ct);

        var social = await _context.WebBranchSocials.AsNoTracking()
            .Where(s => s.IseBusinessId == businessId && s.IduBranche == branchId)
            .Where(s => s.Url != null && s.Url != "")
            .OrderBy(s => s.SortOrder)
            .Select(s => new PublicSocialLinkDto(s.Url!, s.PlatformKey))
            .ToListAsync(ct);

        // Compose the description from the structured summary when present.
        var composedDescription = BranchSummaryComposer.Compose(detail?.SummaryBody, detail?.OperatingHours)
            ?? detail?.OperatingHours;

        return new PublicBranchDetailDto(
            branch.IdBranche, branch.Name, detail?.Slogan, branch.IsPrincipal,
            branch.Phone ?? "",
            branch.Address ?? "",
            detail?.MapEmbedUrl, detail?.MapLinkUrl, composedDescription,
            branch.ImagePath, social);
    }
#endif

#if FOREIGN_SCHEMA // repeat of GetFooterPagesAsync in .CategoriesAndFooter.cs.
    public async Task<IReadOnlyList<PublicPageLinkDto>> GetFooterPagesAsync(Guid businessId, CancellationToken ct = default)
    {
        var rows = await _context.WebPages.AsNoTracking()
            .Where(p => p.IdBussines == businessId
                && p.IsPublished
                && p.ShowInFooter
                && p.Slug != ""
                && p.Title != null && p.Title != "")
            .OrderBy(p => p.Title)
            .Select(p => new { p.Slug, p.Title })
            .ToListAsync(ct);

        return rows.Select(p => new PublicPageLinkDto(p.Slug, p.Title!)).ToList().AsReadOnly();
    }
#endif

#if FOREIGN_SCHEMA // WebRedirect has no IsActive, ToTarget or StatusCode; GetRedirectAsync stands in .SettingsAndRedirects.cs.
    public async Task<PublicRedirectDto?> GetRedirectAsync(Guid businessId, string fromSlug, CancellationToken ct = default)
    {
        var row = await _context.WebRedirects.AsNoTracking()
            .Where(x => x.IdBussines == businessId && x.FromSlug == fromSlug && x.IsActive)
            .Select(x => new { x.ToTarget, x.StatusCode })
            .FirstOrDefaultAsync(ct);
        if (row == null) return null;
        return new PublicRedirectDto(row.ToTarget, row.StatusCode);
    }
#endif

    public async Task LogNotFoundAsync(Guid businessId, string path, string? referer, string? userAgent, CancellationToken ct = default)
    {
        _context.WebFourOhFourLogs.Add(new WebFourOhFourLog
        {
            IdWebFourOhFourLog = Guid.NewGuid(),
            IdBussines = businessId,
            Path = path.Length > 500 ? path[..500] : path,
            Referer = referer is { Length: > 500 } ? referer[..500] : referer,
            UserAgent = userAgent is { Length: > 500 } ? userAgent[..500] : userAgent,
            Timestamp = DateTime.Now
        });
        await _context.SaveChangesAsync(ct);
    }

#if FOREIGN_SCHEMA // MetaKeywords, BasePrice, Category, AliasSlugs, WebProductImages, WebVariants... are another schema; GetProductBySlugAsync stands in .ProductDetail.cs.
    public async Task<PublicProductDetailDto?> GetProductBySlugAsync(Guid businessId, string slug, CancellationToken ct = default)
    {
        // Two lookups: primary by slug; fallback for AliasSlugs comparing in-memory.
        var primary = await _context.WebProducts.AsNoTracking()
            .Where(p => p.IdBussines == businessId && p.IsActive && p.Slug == slug)
            .Select(p => new
            {
                p.IdWebProduct, p.Slug, p.Name, p.Slogan, p.LongDescription,
                p.MetaTitle, p.MetaDescription, p.MetaKeywords,
                p.ImagePath, p.OpenGraphImagePath,
                p.BasePrice, p.WholesalePrice,
                CategoryName    = p.Category != null ? p.Category.Name  : "",
                CategorySlug    = p.Category != null ? p.Category.Slug  : "",
                CategoryColor   = p.Category != null ? p.Category.Color : null,
                CategoryIcon    = p.Category != null ? p.Category.Icon  : null,
                BadgeName       = p.Badge != null ? p.Badge.Name         : null,
                BadgeColor      = p.Badge != null ? p.Badge.ColorHex     : null,
                BadgeText       = p.Badge != null ? p.Badge.TextColorHex : null,
                p.OfferLabel, p.OfferPrice, p.OfferStart, p.OfferEnd
            })
            .FirstOrDefaultAsync(ct);

        if (primary == null)
        {
            // Alias fallback - load candidate (slug, aliases) tuples and scan in-memory.
            var candidates = await _context.WebProducts.AsNoTracking()
                .Where(p => p.IdBussines == businessId && p.IsActive && p.AliasSlugs != null && p.AliasSlugs != "")
                .Select(p => new { p.Slug, p.AliasSlugs })
                .ToListAsync(ct);
            var hit = candidates.FirstOrDefault(c => c.AliasSlugs!.Split(',', StringSplitOptions.RemoveEmptyEntries).Contains(slug, StringComparer.OrdinalIgnoreCase));
            if (hit == null) return null;

            primary = await _context.WebProducts.AsNoTracking()
                .Where(p => p.IdBussines == businessId && p.IsActive && p.Slug == hit.Slug)
                .Select(p => new
                {
                    p.IdWebProduct, p.Slug, p.Name, p.Slogan, p.LongDescription,
                    p.MetaTitle, p.MetaDescription, p.MetaKeywords,
                    p.ImagePath, p.OpenGraphImagePath,
                    p.BasePrice, p.WholesalePrice,
                    CategoryName    = p.Category != null ? p.Category.Name  : "",
                    CategorySlug    = p.Category != null ? p.Category.Slug  : "",
                    CategoryColor   = p.Category != null ? p.Category.Color : null,
                    CategoryIcon    = p.Category != null ? p.Category.Icon  : null,
                    BadgeName       = p.Badge != null ? p.Badge.Name         : null,
                    BadgeColor      = p.Badge != null ? p.Badge.ColorHex     : null,
                    BadgeText       = p.Badge != null ? p.Badge.TextColorHex : null,
                    p.OfferLabel, p.OfferPrice, p.OfferStart, p.OfferEnd
                })
                .FirstAsync(ct);
        }

        // Side data: images, tags, badges, relations, variants. Issued sequentially -
        // the scoped DbContext shares one connection, so these awaits cannot overlap.
        var productIds = new[] { primary.IdWebProduct };

        var images = await _context.WebProductImages.AsNoTracking()
            .Where(i => productIds.Contains(i.IdWebProduct))
            .OrderBy(i => i.OrderIndex)
            .Select(i => i.FilePath)
            .ToListAsync(ct);

        var tags = await _context.WebProductTags.AsNoTracking()
            .Where(t => productIds.Contains(t.IdWebProduct))
            .Join(_context.WebTags.AsNoTracking(), t => t.IdWebTag, tag => tag.IdWebTag, (t, tag) => new { t.IdWebProduct, Name = tag.Name })
            .ToListAsync(ct);

        var extraBadges = await _context.WebProductBadges.AsNoTracking()
            .Where(b => productIds.Contains(b.IdWebProduct))
            .Join(_context.WebBadges.AsNoTracking(), pb => pb.IdWebBadge, b => b.IdWebBadge,
                  (pb, b) => new { pb.IdWebProduct, b.Name, b.ColorHex, b.TextColorHex, b.SortOrder })
            .OrderBy(x => x.SortOrder)
            .ToListAsync(ct);
        var badges = extraBadges
            .Select(b => new PublicBadgeDto(b.Name, b.ColorHex, b.TextColorHex, Slugifier.Slugify(b.Name), b.SortOrder))
            .ToList()
            .AsReadOnly();

        var relatedRows = await _context.WebProductRelations.AsNoTracking()
            .Where(r => r.IseBusinessId == businessId && (productIds.Contains(r.IdWebProduct) || productIds.Contains(r.IdRelatedWebProduct)))
            .ToListAsync(ct);

        var variants = await _context.WebVariants.AsNoTracking()
            .Where(v => v.IseBusinessId == businessId && productIds.Contains(v.IdWebProduct))
            .OrderBy(v => v.SortOrder)
            .Join(_context.WebVariantTypes.AsNoTracking(), v => v.IdWebVariantType, vt => vt.IdWebVariantType,
                  (v, vt) => new { v.IdWebProduct, v.IdWebVariantType, vt.Code, vt.DisplayName })
            .ToListAsync(ct);

        // Variant values restricted to the product (one join, in-memory grouping).
        var variantValuesRaw = await _context.WebVariantValues.AsNoTracking()
            .Where(x => productIds.Contains(x.IdWebProduct))
            .Join(_context.WebVariantValueCatalog.AsNoTracking(),
                  vv => new { vv.IdWebProduct, vv.IdWebVariantValueCatalog },
                  cat => new { cat.IdWebProduct, cat.IdWebVariantValueCatalog },
                  (vv, cat) => new { vv.IdWebVariantType, cat.Value, vv.OrderIndex })
            .ToListAsync(ct);
        var variantValuesByType = variantValuesRaw
            .GroupBy(v => v.IdWebVariantType)
            .ToDictionary(g => g.Key, g => (IReadOnlyList<string>)g.OrderBy(x => x.OrderIndex).Select(x => x.Value).ToList());
        var variantDtos = variants
            .Select(v => new PublicCatalogVariantDto(v.Code, v.DisplayName,
                variantValuesByType.TryGetValue(v.IdWebVariantType, out var values) ? values : Array.Empty<string>()))
            .ToList()
            .AsReadOnly();

        var attributes = await _context.WebProductAttributes.AsNoTracking()
            .Where(a => productIds.Contains(a.IdWebProduct))
            .OrderBy(a => a.SortOrder)
            .Select(a => new PublicCatalogAttributeDto(a.Name, a.Value))
            .ToListAsync(ct);

        // Appearance - null attribute ids mean the option belongs to the product;
        // non-null ones point at a catalog variant type.
        var appearanceGroups = await _context.WebProductAppearanceGroups.AsNoTracking()
            .Where(g => g.IdWebProduct == primary.IdWebProduct)
            .OrderBy(g => g.OrderIndex)
            .Select(g => new { g.Id, g.IdVariantAttribute, g.OrderIndex })
            .ToListAsync(ct);
        var appearanceOptions = await _context.WebProductAppearanceOptions.AsNoTracking()
            .Where(o => o.IdWebProduct == primary.IdWebProduct)
            .OrderBy(o => o.OrderIndex)
            .Select(o => new { o.IdWebProductAppearanceGroup, o.IdVariantValue, o.Name, o.Slug })
            .ToListAsync(ct);
        var appearanceAttrIds = appearanceGroups.Where(g => g.IdVariantAttribute != null).Select(g => g.IdVariantAttribute!.Value).Distinct().ToList();
        var appearanceAttrTypes = appearanceAttrIds.Count == 0
            ? new Dictionary<Guid, string>()
            : await _context.WebVariantTypes.AsNoTracking()
                .Where(t => appearanceAttrIds.Contains(t.IdWebVariantType))
                .ToDictionaryAsync(t => t.IdWebVariantType, t => t.Code, ct);
        var appearanceValueIds = appearanceOptions.Where(o => o.IdVariantValue != null).Select(o => o.IdVariantValue!.Value).Distinct().ToList();
        var appearanceValues = appearanceValueIds.Count == 0
            ? new Dictionary<Guid, string>()
            : await _context.WebVariantValueCatalog.AsNoTracking()
                .Where(v => appearanceValueIds.Contains(v.IdWebVariantValueCatalog))
                .ToDictionaryAsync(v => v.IdWebVariantValueCatalog, v => v.Value, ct);
        var appearance = appearanceGroups.Count == 0
            ? null
            : (IReadOnlyList<PublicCatalogAppearanceGroupDto>)appearanceGroups.Select(g => new PublicCatalogAppearanceGroupDto(
                    g.IdVariantAttribute != null && appearanceAttrTypes.TryGetValue(g.IdVariantAttribute.Value, out var t) ? t : "Apariencia",
                    appearanceOptions.Where(o => o.IdWebProductAppearanceGroup == g.Id).Select(o => new PublicCatalogAppearanceOptionDto(
                            o.IdVariantValue != null && appearanceValues.TryGetValue(o.IdVariantValue.Value, out var v) ? v : "Opción",
                            o.Name, o.Slug)).ToList()))
                .ToList();

        // Relations
        var relatedIds = relatedRows.Where(r => r.IdWebProduct == primary.IdWebProduct).Select(r => r.IdRelatedWebProduct)
            .Concat(relatedRows.Where(r => r.IdRelatedWebProduct == primary.IdWebProduct).Select(r => r.IdWebProduct))
            .Distinct()
            .ToList();

        var related = relatedIds.Count == 0
            ? new List<string>()
            : await _context.WebProducts.AsNoTracking()
                .Where(p => relatedIds.Contains(p.IdWebProduct) && p.IsActive)
                .Select(p => p.Slug)
                .ToListAsync(ct);

        var dynamicOffer = await ResolveAppliedItemOfferAsync(businessId, null, primary.IdWebProduct, primary.BasePrice, null, ct);

        return new PublicProductDetailDto(
            primary.Slug,
            primary.Name,
            primary.Slogan,
            images,
            primary.BasePrice,
            primary.OfferPrice,
            primary.OfferStart,
            primary.OfferEnd,
            tags.Select(t => t.Name).ToList().AsReadOnly(),
            badges,
            related.AsReadOnly(),
            variantDtos,
            attributes.AsReadOnly(),
            images.FirstOrDefault() ?? primary.ImagePath, // MainImagePath
            images.Skip(1).ToList().AsReadOnly(), // ExtraImagePaths
            primary.OpenGraphImagePath,
            primary.CategoryName,
            primary.CategorySlug,
            primary.MetaTitle,
            primary.MetaDescription,
            primary.MetaKeywords,
            primary.LongDescription,
            false,                     // IsNewArrival
            primary.OfferLabel,
            primary.CategoryColor,
            primary.CategoryIcon,
            appearance,
            dynamicOffer);
    }
#endif

#if FOREIGN_SCHEMA // repeat of the primary file's FlatRow (same fields).
    private sealed class FlatRow
    {
        public string? CategoryName;
        public string? CategoryColor;
        public string? CategoryIcon;
        public string? Slogan;
        public string? OfferLabel;
        public string? BadgeName;
        public string? BadgeColor;
        public string? BadgeText;
        public string? ImageBase;
        public decimal? WebPrice;
        public decimal? CorePrice;
        public decimal? OfferPrice;
        public DateTime? OfferStart;
        public DateTime? OfferEnd;
        public int Stock;
        public string Slug = "";
        public string Name = "";
        public string CategorySlug = "";
    }
#endif
}
