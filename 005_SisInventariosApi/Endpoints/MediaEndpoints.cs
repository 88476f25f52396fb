using MediatR;
using Microsoft.AspNetCore.Mvc;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.UseCases.BranchOffices.BranchMedia;
using SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryCover;
using SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryMedia;
using SisInventarios.Application.UseCases.Web.WebHome.UploadHomeHeroImage;
using SisInventarios.Application.UseCases.Web.WebHome.UploadHomeSlideImage;
using SisInventarios.Application.UseCases.Web.WebProducts.UploadProductMedia;
using SisInventarios.Application.UseCases.Web.WebSeo.UploadOffersMedia;

namespace SisInventarios.Api.Endpoints;

public static class MediaEndpoints
{
    /// <summary>
    /// POST /api/upload/*: el multipart de HttpScopedMediator (campo "file") al Upload*Command de su handler;
    /// responde la ruta guardada o el id del medio nuevo. GET /media/{**key}: el objeto guardado, sin token
    /// (las imágenes del cliente WPF se cargan por URL).
    /// </summary>
    public static void MapMediaEndpoints(this IEndpointRouteBuilder app)
    {
        var upload = app.MapGroup("/api/upload").RequireAuthorization().DisableAntiforgery();

        upload.MapPost("/home-hero", async (IFormFile file, ICurrentUserService user, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadHomeHeroImageCommand(user.BusinessId.GetValueOrDefault(), await ReadAsync(file, ct)), ct)));

        upload.MapPost("/home-slide", async (IFormFile file, ICurrentUserService user, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadHomeSlideImageCommand(user.BusinessId.GetValueOrDefault(), await ReadAsync(file, ct)), ct)));

        upload.MapPost("/category-media", async (IFormFile file, ICurrentUserService user, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadWebCategoryMediaCommand(user.BusinessId.GetValueOrDefault(), await ReadAsync(file, ct)), ct)));

        upload.MapPost("/category-cover", async (IFormFile file, ICurrentUserService user, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadWebCategoryCoverCommand(user.BusinessId.GetValueOrDefault(), await ReadAsync(file, ct)), ct)));

        upload.MapPost("/offers-media", async (IFormFile file, ICurrentUserService user, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadOffersMediaCommand(user.BusinessId.GetValueOrDefault(), await ReadAsync(file, ct)), ct)));

        upload.MapPost("/product-media", async (IFormFile file, [FromForm] Guid webProductId,
                [FromForm] string? altText, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadProductMediaCommand(webProductId, await ReadAsync(file, ct), altText), ct)));

        upload.MapPost("/branch-media", async (IFormFile file, [FromForm] Guid branchOfficeId,
                [FromForm] string? altText, ISender sender, CancellationToken ct) =>
            Results.Json(await sender.Send(new UploadBranchMediaCommand(branchOfficeId, await ReadAsync(file, ct), altText), ct)));

        app.MapGet("/media/{**key}", async (string key, IMediaStorageService storage, CancellationToken ct) =>
            await storage.GetObjectAsync(key, ct) is { } media
                ? Results.File(media.Content, media.ContentType ?? "application/octet-stream")
                : Results.NotFound());
    }

    private static async Task<byte[]> ReadAsync(IFormFile file, CancellationToken ct)
    {
        using var ms = new MemoryStream();
        await file.CopyToAsync(ms, ct);
        return ms.ToArray();
    }
}
