/*
 * Declares the read contract a public storefront uses to load one business's catalog, product
 * detail, home content, pages, branches, settings and logo. Every method takes a businessId first,
 * so each query is scoped to a single business. Nullable results mark lookups by slug or id that
 * may find nothing.
 */
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IPublicCatalogRepository
{
    Task<IReadOnlyList<PublicCategoryDto>> GetCategoriesAsync(Guid businessId, CancellationToken ct = default);
    /// <summary>
    /// All filters combine in one call. Nullable parameters may be left unset, while sort is always
    /// required, and page with pageSize choose which slice of the PagedResult comes back.
    /// </summary>
    Task<PagedResult<PublicProductCardDto>> GetProductsAsync(
        Guid businessId, string? categorySlug, string? search, bool onlyOffers, string sort,
        decimal? minPrice, decimal? maxPrice, bool inStock, string? badgeSlug,
        int page, int pageSize, CancellationToken ct = default);
    Task<IReadOnlyList<PublicBadgeDto>> GetBadgesAsync(Guid businessId, CancellationToken ct = default);
    Task<PublicProductDetailDto?> GetProductBySlugAsync(Guid businessId, string slug, CancellationToken ct = default);
    /// <summary>
    /// Featured cards are sliced by limit and offset rather than page numbers, and come back as a
    /// plain list.
    /// </summary>
    Task<IReadOnlyList<PublicProductCardDto>> GetFeaturedAsync(Guid businessId, int limit, int offset, CancellationToken ct = default);
    Task<PublicSettingsDto?> GetSettingsAsync(Guid businessId, CancellationToken ct = default);

    /// <summary>Logo del negocio recortado a PNG transparente. maxWidth &gt; 0 redimensiona a ese ancho; 0 = tamaño original.</summary>
    Task<byte[]?> GetLogoAsync(Guid businessId, int maxWidth = 0, CancellationToken ct = default);
    /// <summary>Config de home con destacados enriquecidos (card incluida).</summary>
    Task<PublicHomeDto> GetHomeAsync(Guid businessId, CancellationToken ct = default);

    /// <summary>Render PREVIEW del home: destacados de la categoría del draft +
    /// imagen/video/textos del draft. NO lee WebHomeConfig.</summary>
    Task<PublicHomeDto> BuildHomeFromDraftAsync(Guid businessId, WebHomeConfigInput draft, CancellationToken ct = default);

    Task<PublicPageDto?> GetPageBySlugAsync(Guid businessId, string slug, CancellationToken ct = default);
    Task<IReadOnlyList<PublicPageLinkDto>> GetFooterPagesAsync(Guid businessId, CancellationToken ct = default);
    Task<IReadOnlyList<PublicBranchDto>> GetBranchesAsync(Guid businessId, CancellationToken ct = default);
    Task<PublicBranchDetailDto?> GetBranchByIdAsync(Guid businessId, Guid branchId, CancellationToken ct = default);
    Task<PublicRedirectDto?> GetRedirectAsync(Guid businessId, string fromSlug, CancellationToken ct = default);
    /// <summary>
    /// Records a missed path with its optional referer and user agent, and returns no data.
    /// </summary>
    Task LogNotFoundAsync(Guid businessId, string path, string? referer, string? userAgent, CancellationToken ct = default);
}
