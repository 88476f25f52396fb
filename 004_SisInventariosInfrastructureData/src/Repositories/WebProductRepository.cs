/*
 * Persists a business's web catalogue entries. Each entry links a core product to a web category
 * and carries its own texts, prices, offer, badge and SEO fields. Child rows hold specs, related
 * products and a media gallery. Reads project straight into DTOs without tracking, while writes
 * load tracked entities and save at once. Create and update share Apply and SetSpecsAndRelated,
 * and an update replaces all specs and related links rather than merging them. Deletion
 * deactivates and unpublishes the product, and the listing queries return only active ones.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebProductRepository : IWebProductRepository
{
    private readonly AppDbContext _context;
    public WebProductRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<WebProductDto>> GetAllAsync(Guid businessId, Guid? webCategoryId, CancellationToken ct = default)
    {
        // A null webCategoryId returns active products of every category, and a value narrows the
        // list to that category.
        return (await _context.WebProducts.AsNoTracking()
            .Where(p => p.IdBussines == businessId && p.IsActive &&
                        (webCategoryId == null || p.IdWebCategory == webCategoryId.Value))
            .OrderBy(p => p.SortOrder).ThenBy(p => p.Name)
            .Select(p => new WebProductDto(
                p.IdWebProduct, p.IdWebCategory, p.IdWebCategoryNavigation.Name,
                p.IdWebCategoryNavigation.ColorHex ?? "", p.IdWebCategoryNavigation.IconKey ?? "",
                p.IdProduct, p.IdProductNavigation.Name, p.IdProductNavigation.Code,
                p.IdProductStatusPrice,
                p.IdProductStatusPriceNavigation != null ? p.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name : null,
                p.IdProductStatusPriceNavigation != null ? p.IdProductStatusPriceNavigation.Price : null,
                p.IdProductStatusPriceNavigation != null ? p.IdProductStatusPriceNavigation.MinimunPrice : null,
                p.Name, p.Slug, p.Slogan, p.ShortDescription, p.LongDescription,
                p.WebPrice, p.OfferPrice, p.OfferStartDate, p.OfferEndDate, p.OfferLabel,
                p.IdWebBadge, p.IdWebBadgeNavigation != null ? p.IdWebBadgeNavigation.Name : null,
                p.IsFeatured, p.MetaTitle, p.MetaDescription, p.IsPublished, p.SortOrder, p.CreateDate))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// Lists products to choose from as related items. excludeId keeps the product being edited out
    /// of its own list.
    /// </summary>
    public async Task<IReadOnlyList<WebProductOptionDto>> GetOptionsAsync(Guid businessId, Guid? excludeId, CancellationToken ct = default)
    {
        return (await _context.WebProducts.AsNoTracking()
            .Where(p => p.IdBussines == businessId && p.IsActive && (excludeId == null || p.IdWebProduct != excludeId.Value))
            .OrderBy(p => p.Name)
            .Select(p => new WebProductOptionDto(p.IdWebProduct, p.Name, p.IdWebCategoryNavigation.Name))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// Specs come back in stored SortOrder. They are rewritten on every update.
    /// </summary>
    public async Task<IReadOnlyList<WebProductSpecDto>> GetSpecsAsync(Guid webProductId, CancellationToken ct = default)
    {
        return (await _context.WebProductSpecs.AsNoTracking()
            .Where(s => s.IdWebProduct == webProductId)
            .OrderBy(s => s.SortOrder)
            .Select(s => new WebProductSpecDto(s.IdWebProductSpec, s.Label, s.Value, s.GroupName, s.SortOrder))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// Ids come back in the order they were submitted, because SetSpecsAndRelated stores each list
    /// index as SortOrder.
    /// </summary>
    public async Task<IReadOnlyList<Guid>> GetRelatedIdsAsync(Guid webProductId, CancellationToken ct = default)
    {
        return (await _context.WebProductRelateds.AsNoTracking()
            .Where(r => r.IdWebProduct == webProductId)
            .OrderBy(r => r.SortOrder)
            .Select(r => r.IdRelatedWebProduct)
            .ToListAsync(ct)).AsReadOnly();
    }

    // El producto del core debe estar en la categoría del core a la que apunta la categoría web.
    public Task<bool> ProductBelongsToWebCategoryAsync(Guid productId, Guid webCategoryId, CancellationToken ct = default)
        => _context.Products.AnyAsync(p => p.IdProduct == productId &&
            _context.WebCategories.Any(c => c.IdWebCategory == webCategoryId && c.IdCategory == p.IdCategory), ct);

    // Sin filtrar por activos: el índice único (empresa, slug) abarca también a los desactivados.
    public Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId, CancellationToken ct = default)
        => _context.WebProducts.AsNoTracking().AnyAsync(p =>
            p.Slug == slug && p.IdBussines == businessId && (excludeId == null || p.IdWebProduct != excludeId.Value), ct);

    /// <summary>
    /// New products start active but unpublished. The product, its specs and its related links go
    /// out in one SaveChanges.
    /// </summary>
    public async Task<Guid> CreateAsync(Guid businessId, Guid userId, WebProductInput input, IReadOnlyList<WebProductSpecInput> specs,
        IReadOnlyList<Guid> relatedIds, CancellationToken ct = default)
    {
        // Sin nombre web se usa el nombre del producto del core.
        var name = input.Name ?? await _context.Products.Where(p => p.IdProduct == input.IdProduct)
            .Select(p => p.Name).FirstOrDefaultAsync(ct);
        var entity = new WebProduct
        {
            IdWebProduct = Guid.NewGuid(),
            IdBussines = businessId,
            IsPublished = false,
            IsActive = true,
            CreateDate = DateTime.Now,
            CreatedBy = userId
        };
        // Apply does not set Name, so it is filled right after. With input.Name null and a core
        // product named "Drill", the web name becomes "Drill", or an empty string if no core
        // product matches.
        Apply(entity, input, userId);
        entity.Name = name ?? "";
        _context.WebProducts.Add(entity);
        // The child rows use the id generated above, which is already known before saving.
        SetSpecsAndRelated(entity.IdWebProduct, specs, relatedIds);
        await _context.SaveChangesAsync(ct);
        return entity.IdWebProduct;
    }

    public async Task<string?> UpdateAsync(Guid id, Guid userId, WebProductInput input, IReadOnlyList<WebProductSpecInput> specs,
        IReadOnlyList<Guid> relatedIds, CancellationToken ct = default)
    {
        // The lookup ignores IsActive, so a deactivated product can still be edited.
        var p = await _context.WebProducts.FirstOrDefaultAsync(x => x.IdWebProduct == id, ct);
        if (p is null) return null;

        // Apply does not touch Name, so a null input.Name keeps the current web name instead of
        // clearing it.
        var name = p.Name;
        Apply(p, input, userId);
        p.Name = input.Name ?? name;

        // Diff de campos modificados para el log de auditoría.
        var diff = AuditDiffHelper.Build(_context.Entry(p), AuditedFields);

        // Old specs and related links are marked deleted and the submitted set is added, so the
        // lists in this call become the complete replacement. The diff above covers only the
        // product's own fields, not these child rows.
        _context.WebProductSpecs.RemoveRange(_context.WebProductSpecs.Where(s => s.IdWebProduct == id));
        _context.WebProductRelateds.RemoveRange(_context.WebProductRelateds.Where(r => r.IdWebProduct == id));
        SetSpecsAndRelated(id, specs, relatedIds);

        // A single save commits field changes, deletions and inserts together.
        await _context.SaveChangesAsync(ct);
        return diff;
    }

    /// <summary>
    /// Shared by create and update. It copies every input-driven field except Name, including the
    /// category, product, price status and badge keys as given, and stamps the update.
    /// </summary>
    private static void Apply(WebProduct p, WebProductInput input, Guid userId)
    {
        p.IdWebCategory = input.IdWebCategory;
        p.IdProduct = input.IdProduct;
        p.IdProductStatusPrice = input.IdProductStatusPrice;
        p.Slug = input.Slug;
        p.Slogan = input.Slogan;
        p.ShortDescription = input.ShortDescription;
        p.LongDescription = input.LongDescription;
        p.WebPrice = input.WebPrice;
        p.OfferPrice = input.OfferPrice;
        p.OfferStartDate = input.OfferStartDate;
        p.OfferEndDate = input.OfferEndDate;
        p.OfferLabel = input.OfferLabel;
        p.IdWebBadge = input.IdWebBadge;
        p.IsFeatured = input.IsFeatured;
        p.MetaTitle = input.MetaTitle;
        p.MetaDescription = input.MetaDescription;
        p.SortOrder = input.SortOrder;
        p.UpdateDate = DateTime.Now;
        p.UpdatedBy = userId;
    }

    /// <summary>
    /// relatedIds get their list index as SortOrder, so [C, A] stores C=0 and A=1. Specs keep the
    /// SortOrder sent with each spec.
    /// </summary>
    private void SetSpecsAndRelated(Guid id, IReadOnlyList<WebProductSpecInput> specs, IReadOnlyList<Guid> relatedIds)
    {
        foreach (var s in specs)
            _context.WebProductSpecs.Add(new WebProductSpec
            {
                IdWebProductSpec = Guid.NewGuid(), IdWebProduct = id,
                Label = s.Label, Value = s.Value, GroupName = s.GroupName, SortOrder = s.SortOrder
            });
        for (var i = 0; i < relatedIds.Count; i++)
            _context.WebProductRelateds.Add(new WebProductRelated
            {
                IdWebProduct = id, IdRelatedWebProduct = relatedIds[i], SortOrder = i
            });
    }

    // {prop, etiqueta} para comparar.
    private static readonly (string Prop, string Label)[] AuditedFields =
    {
        ("Name", "Nombre"), ("Slug", "Slug"), ("Slogan", "Slogan"),
        ("ShortDescription", "Descripción corta"), ("LongDescription", "Descripción larga"),
        ("WebPrice", "Precio web"), ("OfferPrice", "Precio oferta"),
        ("OfferStartDate", "Inicio oferta"), ("OfferEndDate", "Fin oferta"), ("OfferLabel", "Etiqueta oferta"),
        ("IsFeatured", "Destacado"), ("MetaTitle", "Meta título"), ("MetaDescription", "Meta descripción"),
        ("SortOrder", "Orden")
    };

    /// <summary>
    /// Only visibility and the update stamps change here.
    /// </summary>
    public async Task SetPublishedAsync(Guid id, Guid userId, bool published, CancellationToken ct = default)
    {
        var p = await _context.WebProducts.FirstOrDefaultAsync(x => x.IdWebProduct == id, ct);
        if (p is null) return;
        p.IsPublished = published;
        p.UpdateDate = DateTime.Now;
        p.UpdatedBy = userId;
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// This is a soft delete: the row stays, IsActive removes it from GetAllAsync and
    /// GetOptionsAsync, and it is unpublished as well.
    /// </summary>
    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var p = await _context.WebProducts.FirstOrDefaultAsync(x => x.IdWebProduct == id, ct);
        if (p is null) return;
        p.IsActive = false;
        p.IsPublished = false;
        p.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    // ─── Galería ──────────────────────────────────────────────────────────────

    public async Task<IReadOnlyList<WebProductMediaDto>> GetMediaAsync(Guid webProductId, CancellationToken ct = default)
    {
        // The thumb and large URLs are derived from MediaPathBase. For example, base "abc" gives
        // /media/abc-thumb.jpg and /media/abc-large.jpg.
        return (await _context.WebProductMedia.AsNoTracking()
            .Where(m => m.IdWebProduct == webProductId)
            .OrderBy(m => m.SortOrder)
            .Select(m => new WebProductMediaDto(m.IdWebProductMedia, (int)m.MediaType, m.MediaPathBase, m.AltText,
                m.IsMain, m.SortOrder, "/media/" + m.MediaPathBase + "-thumb.jpg", "/media/" + m.MediaPathBase + "-large.jpg"))
            .ToListAsync(ct)).AsReadOnly();
    }

    // La primera imagen de la galería queda como principal.
    public async Task<Guid> AddMediaAsync(Guid webProductId, string pathBase, string? altText, CancellationToken ct = default)
    {
        // The current count sets both values. The first image (count 0) becomes main at SortOrder
        // 0, and the third one added gets SortOrder 2 and is not main.
        var count = await _context.WebProductMedia.CountAsync(m => m.IdWebProduct == webProductId, ct);
        var media = new WebProductMedia
        {
            IdWebProductMedia = Guid.NewGuid(),
            IdWebProduct = webProductId,
            MediaType = WebMediaType.Image,
            MediaPathBase = pathBase,
            AltText = altText,
            IsMain = count == 0,
            SortOrder = count,
            CreateDate = DateTime.Now
        };
        _context.WebProductMedia.Add(media);
        await _context.SaveChangesAsync(ct);
        return media.IdWebProductMedia;
    }

    /// <summary>
    /// Returns the removed row's MediaPathBase, or null when no media has this id.
    /// </summary>
    public async Task<string?> DeleteMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        var m = await _context.WebProductMedia.FirstOrDefaultAsync(x => x.IdWebProductMedia == mediaId, ct);
        if (m is null) return null;
        _context.WebProductMedia.Remove(m);
        await _context.SaveChangesAsync(ct);
        return m.MediaPathBase;
    }

    public async Task SetMainMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        // The product id is read as nullable, so an unknown media id yields null rather than
        // Guid.Empty. After that, every media of the product is rewritten so that only the chosen
        // one is main.
        var webProductId = await _context.WebProductMedia.Where(m => m.IdWebProductMedia == mediaId)
            .Select(m => (Guid?)m.IdWebProduct).FirstOrDefaultAsync(ct);
        if (webProductId is null) return;
        foreach (var m in await _context.WebProductMedia.Where(m => m.IdWebProduct == webProductId).ToListAsync(ct))
        {
            m.IsMain = m.IdWebProductMedia == mediaId;
            m.UpdateDate = DateTime.Now;
        }
        await _context.SaveChangesAsync(ct);
    }

    public async Task ReorderMediaAsync(Guid webProductId, IReadOnlyList<Guid> orderedIds, CancellationToken ct = default)
    {
        // Ids that are not in this product's media are skipped, and media missing from orderedIds
        // keep their old SortOrder. For example, [M3, M1] sets M3=0 and M1=1.
        var items = await _context.WebProductMedia.Where(m => m.IdWebProduct == webProductId).ToListAsync(ct);
        for (var i = 0; i < orderedIds.Count; i++)
        {
            var m = items.FirstOrDefault(x => x.IdWebProductMedia == orderedIds[i]);
            if (m is null) continue;
            m.SortOrder = i;
            m.UpdateDate = DateTime.Now;
        }
        await _context.SaveChangesAsync(ct);
    }
}
