/*
 * Reads and updates a business's website home configuration. The update takes the acting user and
 * returns an optional string.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebHomeRepository
{
    Task<WebHomeConfigDto> GetAsync(Guid businessId, CancellationToken ct = default);
    Task<string?> UpdateAsync(Guid businessId, Guid userId, WebHomeConfigInput input, CancellationToken ct = default);
}
