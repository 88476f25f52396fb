/*
 * Storage contract for website pages of a business: list and fetch pages, check slug uniqueness
 * while ignoring an optional id, create, update, delete and publish or unpublish. Create returns
 * the new id and update returns an optional string.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebPageRepository
{
    Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId, CancellationToken ct = default);
    Task<string?> UpdateAsync(Guid id, Guid userId, WebPageInput input, CancellationToken ct = default);
    /// <summary>
    /// Unlike the category and product versions, publishing a page takes no user id.
    /// </summary>
    Task SetPublishedAsync(Guid id, bool published, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
    Task<Guid> CreateAsync(Guid businessId, Guid userId, WebPageInput input, CancellationToken ct = default);
    Task<IReadOnlyList<WebPageListDto>> GetAllAsync(Guid businessId, CancellationToken ct = default);
    Task<WebPageDto?> GetByIdAsync(Guid id, CancellationToken ct = default);
}
