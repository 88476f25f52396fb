/*
 * Reads and writes one business's web categories through the EF Core context, projecting each row
 * to WebCategoryDto along with a count of its active, published products. Reads run without change
 * tracking. Writes load the tracked entity, change it and then save. Updates compare original and
 * current values of a fixed field list to build a readable change summary. When a non-blank slug
 * changes, an update also adds a 301 redirect row that is saved in the same call, and deletion
 * only clears the active and published flags.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebCategoryRepository : IWebCategoryRepository
{
    private readonly AppDbContext _context;
    public WebCategoryRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// Returns only the active categories of the given business, ordered by SortOrder and then by
    /// Name. ProductCount counts products that are both active and published. A business with no
    /// categories gets an empty list.
    /// </summary>
    public async Task<IReadOnlyList<WebCategoryDto>> GetAllAsync(Guid businessId, CancellationToken ct = default)
    {
        return (await _context.WebCategories.AsNoTracking()
            .Where(c => c.IdBussines == businessId && c.IsActive)
            .OrderBy(c => c.SortOrder).ThenBy(c => c.Name)
            .Select(c => new WebCategoryDto(
                c.IdWebCategory, c.IdCategory, c.IdCategoryNavigation.Name,
                c.Name, c.Slug, c.Slogan, c.ShortDescription, c.LongDescription,
                c.HeroImagePath, c.HeroImageAlt, c.CoverImagePath, c.IconKey, c.ColorHex,
                c.MetaTitle, c.MetaDescription, c.IsPublished, c.SortOrder,
                c.WebProducts.Count(p => p.IsActive && p.IsPublished),
                c.CreateDate))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// There is no business or IsActive filter here, so a soft-deleted category is still returned;
    /// an unknown id gives null.
    /// </summary>
    public async Task<WebCategoryDto?> GetByIdAsync(Guid id, CancellationToken ct = default)
    {
        return await _context.WebCategories.AsNoTracking()
            .Where(c => c.IdWebCategory == id)
            .Select(c => new WebCategoryDto(
                c.IdWebCategory, c.IdCategory, c.IdCategoryNavigation.Name,
                c.Name, c.Slug, c.Slogan, c.ShortDescription, c.LongDescription,
                c.HeroImagePath, c.HeroImageAlt, c.CoverImagePath, c.IconKey, c.ColorHex,
                c.MetaTitle, c.MetaDescription, c.IsPublished, c.SortOrder,
                c.WebProducts.Count(p => p.IsActive && p.IsPublished),
                c.CreateDate))
            .FirstOrDefaultAsync(ct);
    }

    /// <summary>
    /// excludeId lets an edit ignore the category's own slug. Inactive rows are not counted, so the
    /// slug of a soft-deleted category can be used again.
    /// </summary>
    public async Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId, CancellationToken ct = default)
    {
        return await _context.WebCategories.AsNoTracking().AnyAsync(c =>
            c.Slug == slug && c.IdBussines == businessId && c.IsActive &&
            (excludeId == null || c.IdWebCategory != excludeId.Value), ct);
    }

    /// <summary>
    /// The id is generated here so it can be returned after saving. New categories always start
    /// active and unpublished.
    /// </summary>
    public async Task<Guid> CreateAsync(Guid businessId, Guid userId, WebCategoryInput input, CancellationToken ct = default)
    {
        var entity = new WebCategory
        {
            IdWebCategory = Guid.NewGuid(),
            IdBussines = businessId,
            IdCategory = input.IdCategory,
            Name = input.Name,
            Slug = input.Slug,
            Slogan = input.Slogan,
            ShortDescription = input.ShortDescription,
            LongDescription = input.LongDescription,
            HeroImagePath = input.HeroImagePath,
            HeroImageAlt = input.HeroImageAlt,
            CoverImagePath = input.CoverImagePath,
            IconKey = input.IconKey,
            ColorHex = input.ColorHex,
            MetaTitle = input.MetaTitle,
            MetaDescription = input.MetaDescription,
            SortOrder = input.SortOrder,
            IsPublished = false,
            IsActive = true,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            CreatedBy = userId,
            UpdatedBy = userId
        };
        _context.WebCategories.Add(entity);
        await _context.SaveChangesAsync(ct);
        return entity.IdWebCategory;
    }

    /// <summary>
    /// Returns null both when the id is not found and when no audited field changed; otherwise it
    /// returns one line per change, joined by newlines. IdCategory is assigned but is not in
    /// AuditedFields, so changing only IdCategory also yields null.
    /// </summary>
    public async Task<string?> UpdateAsync(Guid id, Guid userId, WebCategoryInput input, CancellationToken ct = default)
    {
        var c = await _context.WebCategories.FirstOrDefaultAsync(x => x.IdWebCategory == id, ct);
        if (c is null) return null;

        c.IdCategory = input.IdCategory;
        c.Name = input.Name;
        c.Slug = input.Slug;
        c.Slogan = input.Slogan;
        c.ShortDescription = input.ShortDescription;
        c.LongDescription = input.LongDescription;
        c.HeroImagePath = input.HeroImagePath;
        c.HeroImageAlt = input.HeroImageAlt;
        c.CoverImagePath = input.CoverImagePath;
        c.IconKey = input.IconKey;
        c.ColorHex = input.ColorHex;
        c.MetaTitle = input.MetaTitle;
        c.MetaDescription = input.MetaDescription;
        c.SortOrder = input.SortOrder;
        c.UpdateDate = DateTime.Now;
        c.UpdatedBy = userId;

        // Calcula el diff (campos modificados) + registra redirect si cambia el slug.
        var entry = _context.Entry(c);
        var changes = new List<string>();
        // OriginalValue holds the tracker's snapshot from when the entity was loaded, so this
        // comparison has to run before SaveChangesAsync.
        foreach (var (prop, label) in AuditedFields)
        {
            var original = entry.Property(prop).OriginalValue;
            var current = entry.Property(prop).CurrentValue;
            // A change from a non-blank slug is skipped here because the redirect block below
            // writes its own line for it. A change from a blank slug is logged as an ordinary
            // field change with no redirect, e.g. "" to "ropa" gives "Slug: (vacío) → ropa".
            if (prop == "Slug" && !string.IsNullOrWhiteSpace(original as string)) continue;
            if (!Equals(original, current))
                changes.Add($"{label}: {Fmt(original)} → {Fmt(current)}");
        }

        var originalSlug = (string?)entry.Property("Slug").OriginalValue;
        // The comparison is ordinal, so a case-only change such as "Ropa" to "ropa" counts as a
        // change and creates a redirect.
        if (!string.IsNullOrWhiteSpace(originalSlug) && !string.Equals(originalSlug, c.Slug, StringComparison.Ordinal))
        {
            _context.WebRedirects.Add(new WebRedirect
            {
                IdWebRedirect = Guid.NewGuid(),
                IdBussines = c.IdBussines,
                FromSlug = originalSlug!,
                ToSlug = c.Slug,
                RedirectType = 301,
                CreateDate = DateTime.Now
            });
            changes.Add($"Slug: {originalSlug} → {c.Slug} (redirect 301 creado)");
        }

        // This single save writes both the category changes and any new redirect row.
        await _context.SaveChangesAsync(ct);
        return changes.Count == 0 ? null : string.Join("\n", changes);
    }

    // {prop, etiqueta} para comparar.
    private static readonly (string Prop, string Label)[] AuditedFields =
    {
        ("Name", "Nombre"), ("Slug", "Slug"), ("Slogan", "Slogan"),
        ("ShortDescription", "Descripción corta"), ("LongDescription", "Descripción larga"),
        ("IconKey", "Ícono"), ("ColorHex", "Color"),
        ("HeroImagePath", "Imagen hero"), ("HeroImageAlt", "Alt hero"),
        ("CoverImagePath", "Imagen portada"),
        ("MetaTitle", "Meta título"), ("MetaDescription", "Meta descripción"),
        ("SortOrder", "Orden")
    };

    /// <summary>
    /// Null and whitespace-only strings print as "(vacío)"; any other value uses ToString, so a
    /// SortOrder of 3 prints as "3".
    /// </summary>
    private static string Fmt(object? v) => v is null || (v is string s && string.IsNullOrWhiteSpace(s)) ? "(vacío)" : v.ToString() ?? "(vacío)";

    /// <summary>
    /// An unknown id returns silently. Clearing IsPublished as well keeps a deleted category out of
    /// anything that filters on publication alone.
    /// </summary>
    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var c = await _context.WebCategories.FirstOrDefaultAsync(x => x.IdWebCategory == id, ct);
        if (c is null) return;
        c.IsActive = false;
        c.IsPublished = false;
        c.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// An unknown id returns silently, and the caller cannot tell whether a row was updated.
    /// </summary>
    public async Task SetPublishedAsync(Guid id, Guid userId, bool published, CancellationToken ct = default)
    {
        var c = await _context.WebCategories.FirstOrDefaultAsync(x => x.IdWebCategory == id, ct);
        if (c is null) return;
        c.IsPublished = published;
        c.UpdateDate = DateTime.Now;
        c.UpdatedBy = userId;
        await _context.SaveChangesAsync(ct);
    }
}
