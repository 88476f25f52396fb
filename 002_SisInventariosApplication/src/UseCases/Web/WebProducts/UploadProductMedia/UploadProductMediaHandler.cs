/*
 * Stores an uploaded product image as processed variants and records it in the database. Null or
 * empty content throws before any work is done. The image-processing service then produces the
 * variants, and each one is uploaded under a shared path base. Only after every upload succeeds
 * does the repository store the path base and the trimmed alt text, returning the new media ID.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.UploadProductMedia;

using System;
using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class UploadProductMediaHandler : IRequestHandler<UploadProductMediaCommand, Guid>
{
    private readonly IWebProductRepository _repo;
    private readonly IImageProcessingService _processing;
    private readonly IMediaStorageService _storage;

    public UploadProductMediaHandler(
        IWebProductRepository repo,
        IImageProcessingService processing,
        IMediaStorageService storage)
    {
        _repo = repo;
        _processing = processing;
        _storage = storage;
    }

    public async Task<Guid> Handle(UploadProductMediaCommand request, CancellationToken ct)
    {
        if (request.Content is null || request.Content.Length == 0)
            throw new InvalidOperationException("El archivo de imagen está vacío.");

        // For example, a variant with suffix thumb and extension webp is stored as
        // products/{productId}/{32 hex chars}-thumb.webp. The random N-format GUID keeps repeated
        // uploads for the same product from colliding.
        var pathBase = $"products/{request.WebProductId}/{Guid.NewGuid():N}";

        using var stream = new MemoryStream(request.Content);
        // 1) Generar variantes de la imagen
        var variants = await _processing.GenerateVariantsAsync(stream, ct);

        // 2) Subir cada variante con nombre derivado del pathBase
        foreach (var v in variants)
        {
            var path = $"{pathBase}-{v.VariantSuffix}.{v.Extension}";
            await _storage.UploadAsync(path, v.Bytes, v.ContentType, ct);
        }

        // 3) Registrar metadatos en DB
        return await _repo.AddMediaAsync(request.WebProductId, pathBase, request.AltText?.Trim(), ct);
    }
}
