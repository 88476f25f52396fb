/*
 * Reads and updates a business's website SEO settings. Update returns an optional string. It also
 * has a separate get and set for the category layout value.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebSeoSettingsRepository
{
    Task<WebSeoSettingsDto> GetAsync(Guid businessId, CancellationToken ct = default);
    Task<string?> UpdateAsync(Guid businessId, Guid userId, WebSeoSettingsInput input, CancellationToken ct = default);
    /// <summary>
    /// The layout is read and written apart from the main settings. Its getter may return null.
    /// </summary>
    Task<string?> GetCategoryLayoutAsync(Guid businessId, CancellationToken ct = default);
    Task SetCategoryLayoutAsync(Guid businessId, string layout, Guid userId, CancellationToken ct = default);
}
