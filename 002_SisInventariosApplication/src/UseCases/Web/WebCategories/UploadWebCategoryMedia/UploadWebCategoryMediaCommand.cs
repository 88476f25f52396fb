/*
 * Works like the cover upload but asks the image service for its standard variants through
 * GenerateVariantsAsync, uploads each one, and returns the shared path base.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryMedia;

public sealed record UploadWebCategoryMediaCommand(Guid BusinessId, byte[] Content) : IRequest<string>;

public sealed class UploadWebCategoryMediaHandler
    : IRequestHandler<UploadWebCategoryMediaCommand, string>
{
    private readonly IImageProcessingService _images;
    private readonly IMediaStorageService _storage;

    public UploadWebCategoryMediaHandler(
        IImageProcessingService images,
        IMediaStorageService storage)
    {
        _images  = images;
        _storage = storage;
    }

    public async Task<string> Handle(UploadWebCategoryMediaCommand request, CancellationToken ct)
    {
        using var ms = new System.IO.MemoryStream(request.Content);
        var variants = await _images.GenerateVariantsAsync(ms, ct);

        // Covers and media share the categories/<business> folder; only the random guid keeps
        // their file names apart.
        var pathBase = $"categories/{request.BusinessId:N}/{Guid.NewGuid():N}";

        // Uploads run one at a time; if one fails, variants already stored stay in place and no
        // path is returned.
        foreach (var v in variants)
            await _storage.UploadAsync(
                $"{pathBase}-{v.VariantSuffix}.{v.Extension}", v.Bytes, v.ContentType, ct);

        return pathBase;
    }
}
