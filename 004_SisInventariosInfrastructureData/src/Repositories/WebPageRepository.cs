/*
 * Stores the content pages of a business's website: listing, detail, slug check, create, update
 * with audit diff, publish toggling and hard delete. Create and update share Apply, so both write
 * the same set of fields. Every write saves at once.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Domain.Enums;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebPageRepository : IWebPageRepository
{
    private readonly AppDbContext _context;
    public WebPageRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<WebPageListDto>> GetAllAsync(Guid businessId, CancellationToken ct = default)
    {
        // The list has no active filter and includes unpublished pages, ordered by SortOrder and
        // then Title. PageType is exposed as its int value.
        return (await _context.WebPages.AsNoTracking()
            .Where(p => p.IdBussines == businessId)
            .OrderBy(p => p.SortOrder).ThenBy(p => p.Title)
            .Select(p => new WebPageListDto(p.IdWebPage, p.Slug, p.Title, (int)p.PageType, p.ShowInFooter, p.IsPublished, p.SortOrder))
            .ToListAsync(ct)).AsReadOnly();
    }

    public Task<WebPageDto?> GetByIdAsync(Guid id, CancellationToken ct = default)
        => _context.WebPages.AsNoTracking()
            .Where(p => p.IdWebPage == id)
            .Select(p => new WebPageDto(p.IdWebPage, p.Slug, p.Title, p.MetaTitle, p.MetaDescription, p.LongDescription,
                (int)p.PageType, p.ShowInFooter, p.SortOrder, p.IsPublished))
            .FirstOrDefaultAsync(ct);

    /// <summary>
    /// excludeId lets an edit check its own slug without matching itself. For example, saving page
    /// X with a slug only X has returns false. The check is scoped to one business.
    /// </summary>
    public Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId, CancellationToken ct = default)
        => _context.WebPages.AsNoTracking().AnyAsync(p =>
            p.Slug == slug && p.IdBussines == businessId && (excludeId == null || p.IdWebPage != excludeId.Value), ct);

    public async Task<Guid> CreateAsync(Guid businessId, Guid userId, WebPageInput input, CancellationToken ct = default)
    {
        // New pages start unpublished, and only SetPublishedAsync changes that.
        var entity = new WebPage
        {
            IdWebPage = Guid.NewGuid(),
            IdBussines = businessId,
            IsPublished = false,
            CreateDate = DateTime.Now,
            CreatedBy = userId
        };
        // Apply also sets UpdateDate and UpdatedBy, so a new page has them filled from the start.
        Apply(entity, userId, input);
        _context.WebPages.Add(entity);
        await _context.SaveChangesAsync(ct);
        return entity.IdWebPage;
    }

    // Auditoría — etiquetas de los campos que se comparan al guardar.
    private static readonly (string Prop, string Label)[] AuditedFields =
    {
        ("Slug", "Slug"), ("Title", "Título"), ("MetaTitle", "Meta título"), ("MetaDescription", "Meta descripción"),
        ("LongDescription", "Contenido"), ("PageType", "Tipo"), ("ShowInFooter", "En el pie"), ("SortOrder", "Orden")
    };

    /// <summary>
    /// Returns null when no page has this id. Otherwise it returns whatever AuditDiffHelper.Build
    /// produced.
    /// </summary>
    public async Task<string?> UpdateAsync(Guid id, Guid userId, WebPageInput input, CancellationToken ct = default)
    {
        var p = await _context.WebPages.FirstOrDefaultAsync(x => x.IdWebPage == id, ct);
        if (p is null) return null;
        Apply(p, userId, input);
        // The diff is built after Apply and before the save, so the entry still holds the original
        // values. IsPublished and the update stamps are not in AuditedFields, so they never appear
        // in the diff.
        var diff = AuditDiffHelper.Build(_context.Entry(p), AuditedFields);
        await _context.SaveChangesAsync(ct);
        return diff;
    }

    private static void Apply(WebPage p, Guid userId, WebPageInput input)
    {
        p.Slug = input.Slug;
        p.Title = input.Title;
        p.MetaTitle = input.MetaTitle;
        p.MetaDescription = input.MetaDescription;
        p.LongDescription = input.LongDescription;
        // The int is cast straight to the enum, so a number with no named member is stored as it
        // is.
        p.PageType = (WebPageType)input.PageType;
        p.ShowInFooter = input.ShowInFooter;
        p.SortOrder = input.SortOrder;
        p.UpdateDate = DateTime.Now;
        p.UpdatedBy = userId;
    }

    /// <summary>
    /// Only visibility and UpdateDate change here. Content is untouched and no diff is produced.
    /// </summary>
    public async Task SetPublishedAsync(Guid id, bool published, CancellationToken ct = default)
    {
        var p = await _context.WebPages.FirstOrDefaultAsync(x => x.IdWebPage == id, ct);
        if (p is null) return;
        p.IsPublished = published;
        p.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var p = await _context.WebPages.FirstOrDefaultAsync(x => x.IdWebPage == id, ct);
        if (p is null) return;
        // This is a hard delete, while badges and web products are soft-deleted.
        _context.WebPages.Remove(p);
        await _context.SaveChangesAsync(ct);
    }
}
