/*
 * Audit trail for website content. It records which user applied which action to which entity,
 * with optional JSON of the changes, and reads back recent entries of a business.
 */
namespace SisInventarios.Application.Common.Interfaces;

public enum WebAuditActionType
{
    Create = 0,
    Update = 1,
    Delete = 2,
    Publish = 3,
    Unpublish = 4
}

public interface IWebAuditService
{
    Task LogAsync(Guid businessId, Guid userId, string entityType, Guid entityId, WebAuditActionType action,
        string? changesJson = null, CancellationToken ct = default);
    /// <summary>
    /// Without an explicit limit, at most 200 entries are requested.
    /// </summary>
    Task<IReadOnlyList<SisInventarios.Application.DTOs.Web.WebAuditLogDto>> GetRecentAsync(Guid businessId, int limit = 200, CancellationToken ct = default);
}
