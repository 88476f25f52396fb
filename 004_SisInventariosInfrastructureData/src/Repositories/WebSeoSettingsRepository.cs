/*
 * Reads and upserts the single web settings row kept per business through EF Core. Reads use
 * no-tracking queries that project either into a DTO or only the category layout. Writes load the
 * tracked row or create one keyed by the business id, copy the values in, stamp who updated it and
 * when, and save. UpdateAsync also returns an audit diff of the labelled fields when it changes an
 * existing row.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebSeoSettingsRepository : IWebSeoSettingsRepository
{
    private readonly AppDbContext _context;
    public WebSeoSettingsRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// The projection runs inside the query, so only the listed columns are read. When the business
    /// has no row, FirstOrDefaultAsync yields the DTO type's default. CategoryLayout is not part of
    /// this DTO and is read by GetCategoryLayoutAsync instead.
    /// </summary>
    public async Task<WebSeoSettingsDto> GetAsync(Guid businessId, CancellationToken ct = default)
        => await _context.WebSeoSettings.AsNoTracking()
            .Where(x => x.IdBussines == businessId)
            .Select(x => new WebSeoSettingsDto(
                x.SiteUrl, x.SiteTitle, x.SiteTitleSeparator, x.DefaultMetaDescription,
                x.WhatsappNumber, x.WhatsappDefaultMessage,
                x.FacebookUrl, x.InstagramUrl, x.TwitterUrl, x.YoutubeUrl,
                x.LocalBusinessAddress, x.LocalBusinessHours,
                x.OffersEyebrow, x.OffersTitle, x.OffersSubtitle,
                x.OffersIconKey, x.OffersColorHex, x.OffersImagePath,
                x.OffersImageMode))
            .FirstOrDefaultAsync(ct);

    // Auditoría — etiquetas de los campos significativos; "Guardar" solo registra el diff de estos.
    private static readonly (string Prop, string Label)[] AuditedFields =
    {
        ("SiteUrl", "Dominio"), ("SiteTitle", "Título del sitio"), ("DefaultMetaDescription", "Meta descripción"),
        ("WhatsappNumber", "WhatsApp"), ("WhatsappDefaultMessage", "Mensaje WhatsApp"),
        ("FacebookUrl", "Facebook"), ("InstagramUrl", "Instagram"), ("TwitterUrl", "Twitter"), ("YoutubeUrl", "YouTube"),
        ("LocalBusinessAddress", "Dirección"), ("LocalBusinessHours", "Horario"),
        ("OffersEyebrow", "Ofertas: eyebrow"), ("OffersTitle", "Ofertas: título"),
        ("OffersSubtitle", "Ofertas: subtítulo"), ("OffersIconKey", "Ofertas: ícono"),
        ("OffersColorHex", "Ofertas: color"), ("OffersImagePath", "Ofertas: imagen"),
        ("OffersImageMode", "Ofertas: modo imagen")
    };

    public async Task<string?> UpdateAsync(Guid businessId, Guid userId, WebSeoSettingsInput input, CancellationToken ct = default)
    {
        // This is a tracked query (no AsNoTracking), so the change tracker picks up the
        // assignments below and saves them without an explicit Update call.
        var entity = await _context.WebSeoSettings.FirstOrDefaultAsync(x => x.IdBussines == businessId, ct);
        var isNew = entity is null;
        // A missing row is created keyed by the business id, which makes this method an upsert.
        if (entity is null) entity = new WebSeoSettings { IdBussines = businessId };

        entity.SiteUrl = input.SiteUrl;
        entity.SiteTitle = input.SiteTitle;
        // SiteTitleSeparator is saved but is not among the AuditedFields passed to the diff
        // builder.
        entity.SiteTitleSeparator = input.SiteTitleSeparator;
        entity.DefaultMetaDescription = input.DefaultMetaDescription;
        entity.WhatsappNumber = input.WhatsappNumber;
        entity.WhatsappDefaultMessage = input.WhatsappDefaultMessage;
        entity.FacebookUrl = input.FacebookUrl;
        entity.InstagramUrl = input.InstagramUrl;
        entity.TwitterUrl = input.TwitterUrl;
        entity.YoutubeUrl = input.YoutubeUrl;
        entity.LocalBusinessAddress = input.LocalBusinessAddress;
        entity.LocalBusinessHours = input.LocalBusinessHours;
        entity.OffersEyebrow = input.OffersEyebrow;
        entity.OffersTitle = input.OffersTitle;
        entity.OffersSubtitle = input.OffersSubtitle;
        entity.OffersIconKey = input.OffersIconKey;
        entity.OffersColorHex = input.OffersColorHex;
        entity.OffersImagePath = input.OffersImagePath;
        entity.OffersImageMode = input.OffersImageMode;
        // Uses the server's local time, not UTC.
        entity.UpdateDate = DateTime.Now;
        entity.UpdatedBy = userId;

        if (isNew) _context.WebSeoSettings.Add(entity);

        // The diff must be built before SaveChangesAsync, because saving accepts the changes and
        // the entry's original values then match the current ones. New rows get null, since they
        // have no earlier values to compare.
        var diff = isNew ? null : AuditDiffHelper.Build(_context.Entry(entity), AuditedFields);
        await _context.SaveChangesAsync(ct);
        return diff;
    }

    // ── Layout de la página de categorías ──
    public Task<string?> GetCategoryLayoutAsync(Guid businessId, CancellationToken ct = default)
        => _context.WebSeoSettings.AsNoTracking()
            .Where(x => x.IdBussines == businessId)
            .Select(x => x.CategoryLayout)
            .FirstOrDefaultAsync(ct);

    /// <summary>
    /// Follows the same upsert pattern as UpdateAsync, but changes only CategoryLayout and the
    /// update stamp, and returns no audit diff. A row created here leaves every other setting at
    /// its default value.
    /// </summary>
    public async Task SetCategoryLayoutAsync(Guid businessId, string layout, Guid userId, CancellationToken ct = default)
    {
        var entity = await _context.WebSeoSettings.FirstOrDefaultAsync(x => x.IdBussines == businessId, ct);
        var isNew = entity is null;
        if (entity is null) entity = new WebSeoSettings { IdBussines = businessId };

        entity.CategoryLayout = layout;
        entity.UpdateDate = DateTime.Now;
        entity.UpdatedBy = userId;
        if (isNew) _context.WebSeoSettings.Add(entity);
        await _context.SaveChangesAsync(ct);
    }
}
