/*
 * Storage contract for website products. It lists products, optionally filtered to one web
 * category, and lists picker options. It manages a product's specs, related product ids and media.
 * Create and update save the product fields, specs and related ids in one call. Media entries are
 * added, deleted, set as main and reordered by id.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWebProductRepository
{
    /// <summary>
    /// A null webCategoryId lists the business's products without a category filter.
    /// </summary>
    Task<IReadOnlyList<WebProductDto>> GetAllAsync(Guid businessId, Guid? webCategoryId, CancellationToken ct = default);
    /// <summary>
    /// excludeId leaves one product out of the options; null returns them all.
    /// </summary>
    Task<IReadOnlyList<WebProductOptionDto>> GetOptionsAsync(Guid businessId, Guid? excludeId, CancellationToken ct = default);
    Task<IReadOnlyList<WebProductSpecDto>> GetSpecsAsync(Guid webProductId, CancellationToken ct = default);
    Task<IReadOnlyList<Guid>> GetRelatedIdsAsync(Guid webProductId, CancellationToken ct = default);
    /// <summary>
    /// Checks whether a product id is linked to the given web category.
    /// </summary>
    Task<bool> ProductBelongsToWebCategoryAsync(Guid productId, Guid webCategoryId, CancellationToken ct = default);
    Task<bool> SlugExistsAsync(string slug, Guid businessId, Guid? excludeId, CancellationToken ct = default);
    /// <summary>
    /// Specs and related ids are passed whole with the product data. Create returns the new
    /// product's id.
    /// </summary>
    Task<Guid> CreateAsync(Guid businessId, Guid userId, WebProductInput input, IReadOnlyList<WebProductSpecInput> specs,
        IReadOnlyList<Guid> relatedIds, CancellationToken ct = default);
    Task<string?> UpdateAsync(Guid id, Guid userId, WebProductInput input, IReadOnlyList<WebProductSpecInput> specs,
        IReadOnlyList<Guid> relatedIds, CancellationToken ct = default);
    Task SetPublishedAsync(Guid id, Guid userId, bool published, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
    Task<IReadOnlyList<WebProductMediaDto>> GetMediaAsync(Guid webProductId, CancellationToken ct = default);
    /// <summary>
    /// Stores a media entry from a base path and optional alt text, and returns its new id.
    /// </summary>
    Task<Guid> AddMediaAsync(Guid webProductId, string pathBase, string? altText, CancellationToken ct = default);
    /// <summary>
    /// Returns an optional string after deleting the media entry.
    /// </summary>
    Task<string?> DeleteMediaAsync(Guid mediaId, CancellationToken ct = default);
    Task SetMainMediaAsync(Guid mediaId, CancellationToken ct = default);
    /// <summary>
    /// The order of orderedIds gives the new order of the product's media.
    /// </summary>
    Task ReorderMediaAsync(Guid webProductId, IReadOnlyList<Guid> orderedIds, CancellationToken ct = default);
}
