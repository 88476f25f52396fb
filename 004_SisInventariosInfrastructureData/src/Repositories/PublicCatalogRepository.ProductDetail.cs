/*
 * Builds the public detail view of one visible product of a business, found by its slug. The main
 * flattened row is read first, and a second query on the same filter adds the product ids, the
 * descriptions and the core product code. Media, specs and related products are then read in
 * SortOrder. The related products come from the explicit related list when it has entries.
 * Otherwise they are up to four other visible products of the same category.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<PublicProductDetailDto?> GetProductBySlugAsync(Guid businessId, string slug, CancellationToken ct)
    {
        // Captured once so the product's price and every related card judge the offer window at
        // the same instant.
        var now = DateTime.Now;
        // A slug with no visible product returns null here, before any other query runs.
        var row = await ToFlat(VisibleProducts(businessId).Where(p => p.Slug == slug)).FirstOrDefaultAsync(ct);
        if (row is null) return null;
        // Repeats the same filter for columns the flat row lacks. FirstAsync is used because the
        // first query already found a match.
        var extra = await VisibleProducts(businessId).Where(p => p.Slug == slug)
            .Select(p => new { p.IdWebProduct, p.IdWebCategory, p.ShortDescription, p.LongDescription, CoreCode = p.IdProductNavigation.Code })
            .FirstAsync(ct);

        var (price, crossed, hasOffer, pct) = ComputePrice(row, now);

        var media = await _context.WebProductMedia.AsNoTracking().Where(m => m.IdWebProduct == extra.IdWebProduct).OrderBy(m => m.SortOrder)
            .Select(m => new PublicMediaDto((int)m.MediaType, m.MediaPathBase, m.AltText, m.IsMain)).ToListAsync(ct);
        var specs = await _context.WebProductSpecs.AsNoTracking().Where(s => s.IdWebProduct == extra.IdWebProduct).OrderBy(s => s.SortOrder)
            .Select(s => new PublicSpecDto(s.Label, s.Value, s.GroupName)).ToListAsync(ct);
        var relatedIds = await _context.WebProductRelateds.AsNoTracking().Where(r => r.IdWebProduct == extra.IdWebProduct)
            .OrderBy(r => r.SortOrder).Select(r => r.IdRelatedWebProduct).ToListAsync(ct);
        // With explicit related ids the filter becomes an IN over those ids. Without them, the
        // fallback takes at most four products from the same category and skips the current slug.
        var relRows = await ToFlat((relatedIds.Count > 0
                ? VisibleProducts(businessId).Where(x => relatedIds.Contains(x.IdWebProduct))
                : VisibleProducts(businessId).Where(x => x.IdWebCategory == extra.IdWebCategory && x.Slug != slug).Take(4)))
            .ToListAsync(ct);

        var related = relRows.Select(r => MapCard(r, now)).ToList();

        // OfferEnd is passed only when ComputePrice reports an active offer, so an inactive
        // offer's end date stays hidden.
        return new PublicProductDetailDto(row.Slug, row.Name, row.CategorySlug, row.CategoryName, row.CategoryColor, row.CategoryIcon, row.Slogan,
            extra.ShortDescription, extra.LongDescription, price, crossed, hasOffer, pct,
            row.OfferLabel, hasOffer ? row.OfferEnd : null,
            row.BadgeName, row.BadgeColor, row.BadgeText, extra.CoreCode, StockStatus(row.Stock),
            media.AsReadOnly(), specs.AsReadOnly(), related.AsReadOnly());
    }
}
