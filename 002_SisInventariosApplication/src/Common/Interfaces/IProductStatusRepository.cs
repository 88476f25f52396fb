/*
 * Storage contract for product statuses: list a business's active statuses, create one under a
 * business, and rename or delete one by id.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IProductStatusRepository
{
    Task<IReadOnlyList<ProductStatusDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task CreateAsync(Guid businessId, string name, CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
