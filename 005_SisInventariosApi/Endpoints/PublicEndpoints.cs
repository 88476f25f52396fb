using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Api.Endpoints;

public static class PublicEndpoints
{
    public sealed record NotFoundRequest(string Path, string? Referer, string? UserAgent);

    /// <summary>/api/public/*: datos del portal público (sin autenticación) para la empresa de Portal:BusinessId.</summary>
    public static void MapPublicEndpoints(this IEndpointRouteBuilder app)
    {
        var g = app.MapGroup("/api/public");
        static Guid Biz(IConfiguration c) => c.GetValue<Guid>("Portal:BusinessId");
        static IResult OkOr404(object? value) => value is null ? Results.NotFound() : Results.Ok(value);

        g.MapGet("/settings", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            OkOr404(await repo.GetSettingsAsync(Biz(c), ct)));
        g.MapGet("/home", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            Results.Ok(await repo.GetHomeAsync(Biz(c), ct)));
        g.MapGet("/categories", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            Results.Ok(await repo.GetCategoriesAsync(Biz(c), ct)));
        g.MapGet("/products", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct,
                string? categorySlug, string? search, bool? onlyOffers, string? sort, decimal? minPrice, decimal? maxPrice,
                bool? inStock, string? badgeSlug, int? page, int? pageSize) =>
            Results.Ok(await repo.GetProductsAsync(Biz(c), categorySlug, search, onlyOffers ?? false, sort ?? "featured",
                minPrice, maxPrice, inStock ?? false, badgeSlug, page ?? 1, pageSize ?? 24, ct)));
        g.MapGet("/products/{slug}", async (string slug, IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            OkOr404(await repo.GetProductBySlugAsync(Biz(c), slug, ct)));
        g.MapGet("/featured", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct, int? limit, int? offset) =>
            Results.Ok(await repo.GetFeaturedAsync(Biz(c), limit ?? 8, offset ?? 0, ct)));
        g.MapGet("/badges", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            Results.Ok(await repo.GetBadgesAsync(Biz(c), ct)));
        g.MapGet("/logo", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct, int? maxWidth) =>
        {
            var logo = await repo.GetLogoAsync(Biz(c), maxWidth ?? 0, ct);
            if (logo is not { Length: > 0 })
                return Results.NotFound();
            // El WPF sube PNG, JPG o BMP; redimensionado siempre es PNG.
            return Results.File(logo, logo switch
            {
                [0xFF, 0xD8, ..] => "image/jpeg",
                [(byte)'B', (byte)'M', ..] => "image/bmp",
                _ => "image/png"
            });
        });
        g.MapGet("/pages/{slug}", async (string slug, IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            OkOr404(await repo.GetPageBySlugAsync(Biz(c), slug, ct)));
        g.MapGet("/footer-pages", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            Results.Ok(await repo.GetFooterPagesAsync(Biz(c), ct)));
        g.MapGet("/branches", async (IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            Results.Ok(await repo.GetBranchesAsync(Biz(c), ct)));
        g.MapGet("/branches/{id:guid}", async (Guid id, IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            OkOr404(await repo.GetBranchByIdAsync(Biz(c), id, ct)));
        g.MapGet("/redirects/{slug}", async (string slug, IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
            OkOr404(await repo.GetRedirectAsync(Biz(c), slug, ct)));
        g.MapPost("/404", async (NotFoundRequest body, IPublicCatalogRepository repo, IConfiguration c, CancellationToken ct) =>
        {
            await repo.LogNotFoundAsync(Biz(c), body.Path, body.Referer, body.UserAgent, ct);
            return Results.NoContent();
        });
    }
}
