/*
 * Manages a business's web badges: listing the active ones, creating, editing and soft-deleting.
 * Each write saves immediately with SaveChangesAsync. Update and delete return quietly when no
 * badge has the given id.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class WebBadgeRepository : IWebBadgeRepository
{
    private readonly AppDbContext _context;
    public WebBadgeRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<WebBadgeDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Badges are ordered by SortOrder, then by Name, so badges with the same SortOrder appear
        // alphabetically. Null colours become empty strings for the DTO.
        return (await _context.WebBadges.AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IsActive)
            .OrderBy(b => b.SortOrder).ThenBy(b => b.Name)
            .Select(b => new WebBadgeDto(b.IdWebBadge, b.Name, b.ColorHex ?? "", b.TextColorHex ?? "", b.SortOrder, b.IsActive))
            .ToListAsync(ct)).AsReadOnly();
    }

    public async Task<Guid> CreateAsync(Guid businessId, Guid userId, WebBadgeInput input, CancellationToken ct = default)
    {
        // New badges start active. UpdateAsync never sets IsActive, so a deleted badge stays out
        // of GetAllActiveAsync.
        var entity = new WebBadge
        {
            IdWebBadge = Guid.NewGuid(),
            IdBussines = businessId,
            Name = input.Name,
            ColorHex = input.ColorHex,
            TextColorHex = input.TextColorHex,
            SortOrder = input.SortOrder,
            IsActive = true,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            CreatedBy = userId,
            UpdatedBy = userId
        };
        _context.WebBadges.Add(entity);
        await _context.SaveChangesAsync(ct);
        // The id is generated in code above, so it is known without reading anything back after
        // the save.
        return entity.IdWebBadge;
    }

    public async Task UpdateAsync(Guid id, Guid userId, WebBadgeInput input, CancellationToken ct = default)
    {
        // The lookup is by id only and includes inactive badges.
        var b = await _context.WebBadges.FirstOrDefaultAsync(x => x.IdWebBadge == id, ct);
        if (b is null) return;
        b.Name = input.Name;
        b.ColorHex = input.ColorHex;
        b.TextColorHex = input.TextColorHex;
        b.SortOrder = input.SortOrder;
        b.UpdateDate = DateTime.Now;
        b.UpdatedBy = userId;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var b = await _context.WebBadges.FirstOrDefaultAsync(x => x.IdWebBadge == id, ct);
        if (b is null) return;
        // This is a soft delete: the row stays and only drops out of GetAllActiveAsync.
        b.IsActive = false;
        b.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }
}
