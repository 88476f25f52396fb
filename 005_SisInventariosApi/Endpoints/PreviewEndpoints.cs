using Microsoft.Extensions.Caching.Memory;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Api.Endpoints;

public static class PreviewEndpoints
{
    // Borradores de vista previa: se guardan un rato bajo un token al azar.
    private static readonly MemoryCache Drafts = new(new MemoryCacheOptions());
    private static readonly TimeSpan Lifetime = TimeSpan.FromMinutes(10);

    /// <summary>
    /// POST /api/web-preview, /api/web-page-preview, /api/web-offers-preview (borrador en JSON) → {"token": …};
    /// el portal lo lee en GET /api/public/preview/{home|page|offers}/{token}.
    /// </summary>
    public static void MapPreviewEndpoints(this IEndpointRouteBuilder app)
    {
        app.MapPost("/api/web-preview", (WebHomeConfigInput draft) => Keep(draft)).RequireAuthorization();
        app.MapPost("/api/web-page-preview", (WebPageInput draft) => Keep(draft)).RequireAuthorization();
        app.MapPost("/api/web-offers-preview", (WebOffersHeaderInput draft) => Keep(draft)).RequireAuthorization();

        app.MapGet("/api/public/preview/home/{token}", async (string token, IPublicCatalogRepository catalog,
            IConfiguration config, CancellationToken ct) =>
            Drafts.TryGetValue(token, out WebHomeConfigInput? draft) && draft is not null
                ? Results.Ok(await catalog.BuildHomeFromDraftAsync(config.GetValue<Guid>("Portal:BusinessId"), draft, ct))
                : Results.NotFound());
        app.MapGet("/api/public/preview/page/{token}", (string token) => Read<WebPageInput>(token));
        app.MapGet("/api/public/preview/offers/{token}", (string token) => Read<WebOffersHeaderInput>(token));
    }

    private static IResult Keep(object draft)
    {
        var token = Guid.NewGuid().ToString("N");
        Drafts.Set(token, draft, Lifetime);
        return Results.Ok(new { token });
    }

    private static IResult Read<T>(string token) where T : class =>
        Drafts.TryGetValue(token, out T? draft) && draft is not null ? Results.Ok(draft) : Results.NotFound();
}
