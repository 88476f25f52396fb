/*
 * Storage contract for products: list a business's active products, and create, update or delete a
 * product together with its per-status prices. Create and update take a category id but no
 * business id.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IProductRepository
{
    Task<IReadOnlyList<ProductDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task CreateAsync(Guid categoryId, string code, string name, string? description, IReadOnlyList<ProductStatusPriceInput> prices, CancellationToken ct = default);
    Task UpdateAsync(Guid id, Guid categoryId, string code, string name, string? description, IReadOnlyList<ProductStatusPriceInput> prices, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
