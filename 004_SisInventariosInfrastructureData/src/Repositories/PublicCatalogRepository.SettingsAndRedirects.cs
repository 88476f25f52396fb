using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    // ─── Settings ─────────────────────────────────────────────────────────────

    public async Task<PublicSettingsDto?> GetSettingsAsync(Guid businessId, CancellationToken ct)
    {
        return await _context.WebSeoSettings
            .AsNoTracking()
            .Where(s => s.IdBussines == businessId)
            .Select(s => new PublicSettingsDto(
                s.SiteUrl,
                s.SiteTitle,
                s.SiteTitleSeparator,
                s.DefaultMetaDescription,
                s.DefaultOgImagePath,
                s.OrganizationLogoPath,
                s.WhatsappNumber,
                s.WhatsappDefaultMessage,
                s.FacebookUrl,
                s.InstagramUrl,
                s.TwitterUrl,
                s.YoutubeUrl,
                s.LocalBusinessAddress,
                s.LocalBusinessLat,
                s.LocalBusinessLng,
                s.LocalBusinessHours,
                s.CategoryLayout,
                s.OffersEyebrow,
                s.OffersTitle,
                s.OffersSubtitle,
                s.OffersIconKey,
                s.OffersColorHex,
                s.OffersImagePath,
                s.OffersImageMode))
            .FirstOrDefaultAsync(ct);
    }

    // ─── Redirects ────────────────────────────────────────────────────────────

    public async Task<PublicRedirectDto?> GetRedirectAsync(Guid businessId, string fromSlug, CancellationToken ct)
    {
        return await _context.WebRedirects
            .AsNoTracking()
            .Where(r => r.IdBussines == businessId && r.FromSlug == fromSlug)
            .OrderByDescending(r => r.CreateDate)
            .Select(r => new PublicRedirectDto(r.ToSlug, r.RedirectType))
            .FirstOrDefaultAsync(ct);
    }

#if FOREIGN_SCHEMA // ProductEntity, ProductTypes, StatusProduct, FlagSelectBussines and initializers on positional records are another schema.
    // ─── Products ─────────────────────────────────────────────────────────────

    public async Task<PagedResult<PublicProductCardDto>> GetProductsPageAsync(Guid businessId, Guid? categoryId, int page, int pageSize, CancellationToken ct)
    {
        var query = BuildProductsQuery(businessId, categoryId);

        var total = await query.CountAsync(ct);

        var items = await ProjectToProductCard(query)
            .OrderByDescending(p => p.UpdateDate ?? p.CreateDate)
            .Skip((page - 1) * pageSize)
            .Take(pageSize)
            .ToListAsync(ct);

        return new PagedResult<PublicProductCardDto>
        {
            Items    = items,
            Page     = page,
            PageSize = pageSize,
            Total    = total,
        };
    }

    public async Task<IReadOnlyList<PublicProductCardDto>> GetLastProductsAsync(Guid businessId, int limit, CancellationToken ct)
    {
        var query = BuildProductsQuery(businessId, null);

        return await ProjectToProductCard(query)
            .OrderByDescending(p => p.UpdateDate ?? p.CreateDate)
            .Take(limit)
            .ToListAsync(ct);
    }

    // ─── Categories ───────────────────────────────────────────────────────────

    public async Task<IReadOnlyList<PublicCategoryDto>> GetCategoriesTreeAsync(Guid businessId, CancellationToken ct)
    {
        var all = await _context.ProductTypes
            .AsNoTracking()
            .Where(pt => pt.IdBussines == businessId && pt.Status == StatusProduct.Publish)
            .Select(pt => new PublicCategoryDto
            {
                Id          = pt.Id,
                ParentId    = pt.ParentId,
                Name        = pt.Name,
                Slug        = pt.Slug,
                Description = pt.Description,
                Position    = pt.Position,
                Image       = pt.Image,
                HasChildren = pt.ProductTypesChildren.Any(c => c.Status == StatusProduct.Publish),
                ProductCount = pt.ProductsTypes.Count(p => p.Status == StatusProduct.Publish),
            })
            .OrderBy(pt => pt.Position)
            .ToListAsync(ct);

        return BuildTree(all);
    }

    public async Task<PublicCategoryDto?> GetFirstBySlugAsync(Guid businessId, string slug, CancellationToken ct)
    {
        var pt = await _context.ProductTypes
            .AsNoTracking()
            .Where(pt => pt.IdBussines == businessId
                      && pt.Slug == slug
                      && pt.Status == StatusProduct.Publish)
            .Select(pt => new PublicCategoryDto
            {
                Id          = pt.Id,
                ParentId    = pt.ParentId,
                Name        = pt.Name,
                Slug        = pt.Slug,
                Description = pt.Description,
                Position    = pt.Position,
                Image       = pt.Image,
                HasChildren = pt.ProductTypesChildren.Any(c => c.Status == StatusProduct.Publish),
                ProductCount = pt.ProductsTypes.Count(p => p.Status == StatusProduct.Publish),
            })
            .FirstOrDefaultAsync(ct);

        return pt;
    }

    // ─── Offers ───────────────────────────────────────────────────────────────

    public async Task<IReadOnlyList<PublicProductCardDto>> GetOffersAsync(Guid businessId, int limit, CancellationToken ct)
    {
        var query = _context.Products
            .AsNoTracking()
            .Where(p => p.Status == StatusProduct.Publish && p.FlagPrice == true);

        var schemaFilter = _context.Set<FlagSelectBussines>()
            .AsNoTracking()
            .Where(f => f.IdBussines == businessId && f.UseIdentifier)
            .Select(f => f.IdCode);

        query = query.Where(p => schemaFilter.Contains(p.IdCode));

        return await ProjectToProductCard(query)
            .OrderByDescending(p => p.UpdateDate ?? p.CreateDate)
            .Take(limit)
            .ToListAsync(ct);
    }

    // ─── Helpers privados ─────────────────────────────────────────────────────

    private IQueryable<ProductEntity> BuildProductsQuery(Guid businessId, Guid? categoryId)
    {
        var schemaFilter = _context.Set<FlagSelectBussines>()
            .AsNoTracking()
            .Where(f => f.IdBussines == businessId && f.UseIdentifier)
            .Select(f => f.IdCode);

        var query = _context.Products
            .AsNoTracking()
            .Where(p => p.Status == StatusProduct.Publish)
            .Where(p => schemaFilter.Contains(p.IdCode));

        if (categoryId.HasValue)
            query = query.Where(p => p.IdTypeProduct == categoryId.Value);

        return query;
    }

    private static IQueryable<PublicProductCardDto> ProjectToProductCard(IQueryable<ProductEntity> query)
    {
        return query.Select(p => new PublicProductCardDto
        {
            Id               = p.Id,
            Name             = p.Name,
            Slug             = p.Slug,
            Sku              = p.Sku,
            Position         = p.Position,
            Image            = p.Image,
            Price            = p.Price,
            Description      = p.Description,
            IdTypeProduct    = p.IdTypeProduct,
            ProductTypeName  = p.IdTypeProductNavigation != null ? p.IdTypeProductNavigation.Name : null,
            ProductTypeSlug  = p.IdTypeProductNavigation != null ? p.IdTypeProductNavigation.Slug : null,
            CreateDate       = p.CreateDate,
            UpdateDate       = p.UpdateDate,
        });
    }

    private static IReadOnlyList<PublicCategoryDto> BuildTree(List<PublicCategoryDto> flat)
    {
        var lookup = flat.ToDictionary(d => d.Id, d => d);
        List<PublicCategoryDto> roots = new();

        foreach (var item in flat)
        {
            if (item.ParentId is null)
            {
                roots.Add(item);
            }
            else if (lookup.TryGetValue(item.ParentId.Value, out var parent))
            {
                parent.Children.Add(item);
            }
        }

        return roots;
    }
#endif
}
