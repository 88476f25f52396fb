/*
 * Handles a MediatR command that turns one uploaded hero image into processed variants and stores
 * each one under the business's home folder. The raw bytes are wrapped in a stream for the image
 * service, and each returned variant is then uploaded in turn.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebHome.UploadHomeHeroImage;

public sealed record UploadHomeHeroImageCommand(Guid BusinessId, byte[] Content) : IRequest<string>;

public sealed class UploadHomeHeroImageHandler : IRequestHandler<UploadHomeHeroImageCommand, string>
{
    private readonly IImageProcessingService _images;
    private readonly IMediaStorageService _storage;

    public UploadHomeHeroImageHandler(IImageProcessingService images, IMediaStorageService storage)
    {
        _images = images;
        _storage = storage;
    }

    public async Task<string> Handle(UploadHomeHeroImageCommand request, CancellationToken ct)
    {
        using var ms = new MemoryStream(request.Content);
        var variants = await _images.GenerateVariantsAsync(ms, ct);
        // Format N drops the hyphens, and a new Guid per call keeps repeated uploads from
        // overwriting each other.
        var pathBase = $"home/{request.BusinessId:N}/hero-{Guid.NewGuid():N}";
        foreach (var v in variants)
            await _storage.UploadAsync($"{pathBase}-{v.VariantSuffix}.{v.Extension}", v.Bytes, v.ContentType, ct);
        // Only the shared base is returned, so callers append a variant's suffix and extension to
        // reach a stored file.
        return pathBase;
    }
}
