/*
 * Storage contract for website categories of a business: list all, fetch one (nullable), check
 * slug uniqueness, create (returning the new id), update (returning an optional string), delete,
 * and publish or unpublish. Writes that change content take the acting user.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebCategoryRepository
{
    Task<IReadOnlyList<WebCategoryDto>> GetAllAsync(Guid businessId, CancellationToken ct = default);
    Task<WebCategoryDto?> GetByIdAsync(Guid id, CancellationToken ct = default);
    /// <summary>
    /// excludeId defaults to null for creation. Pass the edited category's id so its own slug is
    /// not reported as taken.
    /// </summary>
    Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId = null, CancellationToken ct = default);
    Task<Guid> CreateAsync(Guid businessId, Guid userId, WebCategoryInput input, CancellationToken ct = default);
    Task<string?> UpdateAsync(Guid id, Guid userId, WebCategoryInput input, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
    Task SetPublishedAsync(Guid id, Guid userId, bool published, CancellationToken ct = default);
}
