/*
 * Stores a branch office image. It rejects null or empty content and generates variants from the
 * bytes. Each variant is uploaded under a shared base path. It then records the base path and the
 * trimmed alt text through the repository, and returns the Guid that the repository gives back.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed class UploadBranchMediaHandler : IRequestHandler<UploadBranchMediaCommand, Guid>
{
    private readonly IBranchOfficeRepository   _repo;
    private readonly IImageProcessingService    _processing;
    private readonly IMediaStorageService       _storage;

    public UploadBranchMediaHandler(
        IBranchOfficeRepository repo,
        IImageProcessingService processing,
        IMediaStorageService storage)
    {
        _repo       = repo;
        _processing = processing;
        _storage    = storage;
    }

    public async Task<Guid> Handle(UploadBranchMediaCommand request, CancellationToken ct)
    {
        if (request.Content is null || request.Content.Length == 0)
            throw new InvalidOperationException("El archivo de imagen está vacío.");

        // 1. Generar nombre base único
        var pathBase = $"branches/{request.BranchOfficeId:N}/{Guid.NewGuid():N}";

        // 2. Procesar: generar las variantes de la imagen
        using var stream   = new MemoryStream(request.Content);
        var       variants = await _processing.GenerateVariantsAsync(stream, ct);

        // 3. Subir las variantes al storage
        foreach (var v in variants)
        {
            // Each variant's path is the base path, a hyphen, the suffix, a dot and the extension.
            // So the path of any variant follows from the stored base path plus its suffix and
            // extension.
            var varPath = $"{pathBase}-{v.VariantSuffix}.{v.Extension}";
            await _storage.UploadAsync(varPath, v.Bytes, v.ContentType, ct);
        }

        // 4. Persistir registro en DB
        return await _repo.AddMediaAsync(
            request.BranchOfficeId,
            pathBase,           // guarda el base path, no la URL completa
            request.AltText?.Trim(),
            ct);
    }
}
