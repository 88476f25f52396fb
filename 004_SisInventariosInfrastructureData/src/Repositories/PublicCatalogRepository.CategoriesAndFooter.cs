/*
 * Reads a business's public storefront data: its active, published categories, each with a count
 * of its visible products, and the pages marked for the footer. Both queries use the partial
 * class's shared _context without change tracking, filter by business id, sort by sort order and
 * then by name or title, and return read-only lists.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<IReadOnlyList<PublicCategoryDto>> GetCategoriesAsync(Guid businessId, CancellationToken ct)
    {
        // A product counts only when it is active, published and its linked product's State is
        // true. A category with no color gets "#3B82F6".
        return (await _context.WebCategories
            .AsNoTracking()
            .Where(c => c.IdBussines == businessId
                     && c.IsActive
                     && c.IsPublished)
            .OrderBy(c => c.SortOrder)
            .ThenBy(c => c.Name)
            .Select(c => new PublicCategoryDto(
                c.Slug, c.Name, c.Slogan, c.ShortDescription, c.IconKey,
                c.ColorHex ?? "#3B82F6",
                c.HeroImagePath, c.CoverImagePath,
                c.WebProducts.Count(p => p.IsActive
                                      && p.IsPublished
                                      && p.IdProductNavigation.State == true)))
            .ToListAsync(ct))
            .AsReadOnly();
    }

    public async Task<IReadOnlyList<PublicPageLinkDto>> GetFooterPagesAsync(Guid businessId, CancellationToken ct)
    {
        // Only slug and title are projected. When no page matches, the list is empty.
        return (await _context.WebPages
            .AsNoTracking()
            .Where(p => p.IdBussines == businessId && p.IsPublished && p.ShowInFooter)
            .OrderBy(p => p.SortOrder)
            .ThenBy(p => p.Title)
            .Select(p => new PublicPageLinkDto(p.Slug, p.Title))
            .ToListAsync(ct))
            .AsReadOnly();
    }
}
