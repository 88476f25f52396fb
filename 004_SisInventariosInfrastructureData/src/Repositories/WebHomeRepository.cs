/*
 * Loads and saves a business's website home page. The data is one config row (hero texts, stat
 * boxes stored as JSON, brand settings) plus separate brand and slide rows. GetAsync assembles
 * them into one DTO and fills missing values with empty strings or false, so a business without a
 * config still gets a complete result. UpdateAsync inserts or updates the config and replaces
 * every brand and slide row. It returns a readable change summary for the audit log, or null when
 * nothing was detected or the config was just created.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebHomeRepository : IWebHomeRepository
{
    private readonly AppDbContext _context;
    public WebHomeRepository(AppDbContext context) { _context = context; }

    // StatBoxes se guarda como [{"value":"19","label":"..."}] (ver el comentario de WebHomeConfig).
    private static readonly JsonSerializerOptions StatJson = new(JsonSerializerDefaults.Web);

    public async Task<WebHomeConfigDto> GetAsync(Guid businessId, CancellationToken ct = default)
    {
        // A missing row is allowed: c stays null and every field below falls back to an empty or
        // false default.
        var c = await _context.WebHomeConfigs.AsNoTracking().FirstOrDefaultAsync(x => x.IdBussines == businessId, ct);

        // Blank or missing JSON gives an empty list, and a literal JSON null also does through the
        // ?? fallback. The Web options read camelCase keys case-insensitively. Malformed JSON
        // throws JsonException.
        var stats = string.IsNullOrWhiteSpace(c?.StatBoxes)
            ? new List<WebStatBoxDto>()
            : JsonSerializer.Deserialize<List<WebStatBoxDto>>(c.StatBoxes, StatJson) ?? new List<WebStatBoxDto>();

        // Only active brands and slides are returned, each in SortOrder.
        var brands = await _context.WebBrands.AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IsActive)
            .OrderBy(b => b.SortOrder)
            .Select(b => new WebBrandRowDto(b.Name, b.LinkUrl ?? ""))
            .ToListAsync(ct);

        var slides = await _context.WebHomeSlides.AsNoTracking()
            .Where(s => s.IdBussines == businessId && s.IsActive)
            .OrderBy(s => s.SortOrder)
            .Select(s => new WebHomeSlideDto(s.ImagePath, s.Title ?? "", s.Subtitle ?? "", s.CtaLabel ?? "",
                s.LinkUrl ?? "", s.WebProductId, s.SortOrder))
            .ToListAsync(ct);

        return new WebHomeConfigDto(
            c?.HeroEyebrow ?? "", c?.HeroTitle ?? "", c?.HeroDescription ?? "", c?.HeroCtaLabel ?? "",
            c?.HeroCtaUrl ?? "", c?.HeroBackgroundImagePath ?? "", c?.HeroIconKey ?? "",
            stats.AsReadOnly(), c?.BrandsEnabled ?? false, c?.BrandsTitle ?? "",
            brands.AsReadOnly(), slides.AsReadOnly());
    }

    // Auditoría — etiquetas de los campos del hero; marcas y slides se resumen aparte.
    private static readonly (string Prop, string Label)[] AuditedFields =
    {
        ("HeroEyebrow", "Eyebrow"), ("HeroTitle", "Título"), ("HeroDescription", "Descripción"),
        ("HeroCtaLabel", "Botón"), ("HeroCtaUrl", "URL del botón"), ("HeroBackgroundImagePath", "Imagen de fondo"),
        ("HeroIconKey", "Ícono"), ("StatBoxes", "Estadísticas"),
        ("BrandsEnabled", "Marcas visibles"), ("BrandsTitle", "Título de marcas")
    };

    /// <summary>
    /// A first save always returns null, since there is no stored state to compare against.
    /// </summary>
    public async Task<string?> UpdateAsync(Guid businessId, Guid userId, WebHomeConfigInput input, CancellationToken ct = default)
    {
        var entity = await _context.WebHomeConfigs.FirstOrDefaultAsync(x => x.IdBussines == businessId, ct);
        // isNew is captured before entity is replaced, so the Add and audit steps below know
        // whether a row already existed.
        var isNew = entity is null;
        if (entity is null) entity = new WebHomeConfig { IdBussines = businessId };

        entity.HeroEyebrow = input.HeroEyebrow;
        entity.HeroTitle = input.HeroTitle;
        entity.HeroDescription = input.HeroDescription;
        entity.HeroCtaLabel = input.HeroCtaLabel;
        entity.HeroCtaUrl = input.HeroCtaUrl;
        entity.HeroBackgroundImagePath = input.HeroBackgroundImagePath;
        entity.HeroIconKey = input.HeroIconKey;
        // StatBoxes is written with the same StatJson options GetAsync reads with, so the format
        // round-trips.
        entity.StatBoxes = JsonSerializer.Serialize(input.StatBoxes, StatJson);
        entity.BrandsEnabled = input.BrandsEnabled;
        entity.BrandsTitle = input.BrandsTitle;
        entity.UpdateDate = DateTime.Now;
        entity.UpdatedBy = userId;
        // Only a new entity needs Add. An existing one is already tracked from the query above,
        // which has no AsNoTracking.
        if (isNew) _context.WebHomeConfigs.Add(entity);

        var changes = new List<string>();
        // The diff has to be built after the assignments and before SaveChanges, while the tracked
        // entry still holds the original values.
        if (!isNew && AuditDiffHelper.Build(_context.Entry(entity), AuditedFields) is { } diff) changes.Add(diff);

        // Marcas y slides: la lista guardada se reemplaza por la del formulario.
        var oldBrands = await _context.WebBrands.Where(b => b.IdBussines == businessId).ToListAsync(ct);
        // All rows are loaded, inactive ones too, because every one of them is removed below.
        var oldSlides = await _context.WebHomeSlides.Where(s => s.IdBussines == businessId).ToListAsync(ct);
        // Brands are compared as Name|LinkUrl strings in stored order, so reordering counts as a
        // change. For example, saved [A, B] and submitted [B, A] logs "Marcas: 2 → 2".
        var activeBrands = oldBrands.Where(b => b.IsActive).OrderBy(b => b.SortOrder).Select(b => $"{b.Name}|{b.LinkUrl}");
        if (!isNew && !activeBrands.SequenceEqual(input.Brands.Select(b => $"{b.Name}|{b.LinkUrl}")))
            changes.Add($"Marcas: {oldBrands.Count(b => b.IsActive)} → {input.Brands.Count}");
        var activeSlides = oldSlides.Where(s => s.IsActive).OrderBy(s => s.SortOrder)
            .Select(s => $"{s.ImagePath}|{s.Title}|{s.Subtitle}|{s.CtaLabel}|{s.LinkUrl}|{s.WebProductId}");
        // Slides are compared on the six joined fields in stored order against the submitted
        // order. Their SortOrder values are not part of the comparison.
        if (!isNew && !activeSlides.SequenceEqual(input.Slides.Select(s => $"{s.ImagePath}|{s.Title}|{s.Subtitle}|{s.CtaLabel}|{s.LinkUrl}|{s.WebProductId}")))
            changes.Add($"Slides: {oldSlides.Count(s => s.IsActive)} → {input.Slides.Count}");

        // Removal and re-insert happen on every save, even when nothing changed, so brand and
        // slide ids are regenerated each time.
        _context.WebBrands.RemoveRange(oldBrands);
        _context.WebHomeSlides.RemoveRange(oldSlides);
        var now = DateTime.Now;
        // Brand SortOrder comes from each brand's position in the submitted list, while slides
        // keep the SortOrder sent with them.
        _context.WebBrands.AddRange(input.Brands.Select((b, i) => new WebBrand
        {
            IdWebBrand = Guid.NewGuid(), IdBussines = businessId, Name = b.Name, LinkUrl = b.LinkUrl,
            SortOrder = i, IsActive = true, CreateDate = now
        }));
        _context.WebHomeSlides.AddRange(input.Slides.Select(s => new WebHomeSlide
        {
            IdWebHomeSlide = Guid.NewGuid(), IdBussines = businessId, ImagePath = s.ImagePath, Title = s.Title,
            Subtitle = s.Subtitle, CtaLabel = s.CtaLabel, LinkUrl = s.LinkUrl, WebProductId = s.WebProductId,
            SortOrder = s.SortOrder, IsActive = true, CreateDate = now
        }));

        // One save commits the config, the deletions and the inserts together.
        await _context.SaveChangesAsync(ct);
        // Entries are joined with newlines. For example, a title edit plus a brand change gives
        // two lines.
        return changes.Count == 0 ? null : string.Join("\n", changes);
    }
}
