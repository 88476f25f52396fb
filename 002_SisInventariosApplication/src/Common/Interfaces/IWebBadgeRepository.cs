/*
 * Storage contract for website badges: list a business's active badges, create one and get its new
 * id, and update or delete one by id. Create and update also take the acting user.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebBadgeRepository
{
    Task<IReadOnlyList<WebBadgeDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task<Guid> CreateAsync(Guid businessId, Guid userId, WebBadgeInput input, CancellationToken ct = default);
    Task UpdateAsync(Guid id, Guid userId, WebBadgeInput input, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
