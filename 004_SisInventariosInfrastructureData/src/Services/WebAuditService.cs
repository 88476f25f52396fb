/*
 * Records audit entries for web catalog entities and reads them back per business. LogAsync looks
 * up the entity's current display name from its type string and saves one WebAuditLog row
 * immediately. GetRecentAsync returns the newest entries, with user names filled in by a subquery
 * inside the same database query.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Infrastructure.Data;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Services;

public sealed class WebAuditService : IWebAuditService
{
    private readonly AppDbContext _context;

    public WebAuditService(AppDbContext context)
    {
        _context = context;
    }

    public async Task LogAsync(
        Guid businessId,
        Guid userId,
        string entityType,
        Guid entityId,
        WebAuditActionType action,
        string? changesJson = null,
        CancellationToken ct = default)
    {
        // The name is captured at logging time, so later renames do not alter old entries. If the
        // row no longer exists, the name stays null.
        var entityName = await ResolveEntityNameAsync(entityType, entityId, ct);

        var log = new WebAuditLog
        {
            IdWebAuditLog = Guid.NewGuid(),
            IdBussines = businessId,
            UserId = userId,
            EntityType = entityType,
            EntityId = entityId,
            Action = action,
            EntityName = entityName,
            ChangesJson = changesJson,
            Timestamp = DateTime.Now
        };

        _context.WebAuditLogs.Add(log);
        // This commits every change tracked by the shared context, not only the new log row.
        await _context.SaveChangesAsync(ct);
    }

    private async Task<string?> ResolveEntityNameAsync(string entityType, Guid entityId, CancellationToken ct)
    {
        // Only these four type strings are recognised, compared case-sensitively. Any other string
        // yields a null name.
        return entityType switch
        {
            "WebProduct" => await _context.WebProducts
                .Where(x => x.IdWebProduct == entityId)
                .Select(x => x.Name)
                .FirstOrDefaultAsync(ct),
            "WebCategory" => await _context.WebCategories
                .Where(x => x.IdWebCategory == entityId)
                .Select(x => x.Name)
                .FirstOrDefaultAsync(ct),
            "WebBadge" => await _context.WebBadges
                .Where(x => x.IdWebBadge == entityId)
                .Select(x => x.Name)
                .FirstOrDefaultAsync(ct),
            "WebPage" => await _context.WebPages
                .Where(x => x.IdWebPage == entityId)
                .Select(x => x.Title)
                .FirstOrDefaultAsync(ct),
            _ => null
        };
    }

    /// <summary>
    /// Entries are sorted newest first before limit is applied, so the default of 200 returns the
    /// latest 200 for the business.
    /// </summary>
    public async Task<IReadOnlyList<WebAuditLogDto>> GetRecentAsync(Guid businessId, int limit = 200, CancellationToken ct = default)
    {
        return await _context.WebAuditLogs
            .Where(a => a.IdBussines == businessId)
            .OrderByDescending(a => a.Timestamp)
            .Take(limit)
            .Select(a => new WebAuditLogDto(
                a.IdWebAuditLog,
                _context.Users.Where(u => u.Id == a.UserId).Select(u => u.UserName).FirstOrDefault() ?? "",
                a.EntityType,
                a.EntityName ?? "",
                a.ChangesJson,
                (int)a.Action,
                a.Timestamp
            ))
            .ToListAsync(ct);
    }
}
