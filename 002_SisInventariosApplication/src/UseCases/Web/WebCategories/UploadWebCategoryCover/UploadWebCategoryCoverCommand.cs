/*
 * Turns uploaded bytes into wide image variants and stores each one under a shared path base,
 * returning only that base.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryCover;

public sealed record UploadWebCategoryCoverCommand(Guid BusinessId, byte[] Content) : IRequest<string>;

public sealed class UploadWebCategoryCoverHandler
    : IRequestHandler<UploadWebCategoryCoverCommand, string>
{
    private readonly IImageProcessingService _images;
    private readonly IMediaStorageService _storage;

    public UploadWebCategoryCoverHandler(
        IImageProcessingService images,
        IMediaStorageService storage)
    {
        _images  = images;
        _storage = storage;
    }

    public async Task<string> Handle(UploadWebCategoryCoverCommand request, CancellationToken ct)
    {
        using var ms = new System.IO.MemoryStream(request.Content);
        var variants = await _images.GenerateWideVariantsAsync(ms, ct);

        // The N format drops hyphens, giving categories/<32 hex digits>/<32 hex digits>; a fresh
        // guid per call gives each upload its own path.
        var pathBase = $"categories/{request.BusinessId:N}/{Guid.NewGuid():N}";

        // Each file is named base-suffix.extension, so callers rebuild each variant's path from
        // the returned base.
        foreach (var v in variants)
            await _storage.UploadAsync(
                $"{pathBase}-{v.VariantSuffix}.{v.Extension}", v.Bytes, v.ContentType, ct);

        return pathBase;
    }
}
