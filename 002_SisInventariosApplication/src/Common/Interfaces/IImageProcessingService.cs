namespace SisInventarios.Application.Common.Interfaces;

public sealed record ProcessedImageVariant(
    string VariantSuffix,
    string Extension,
    string ContentType,
    byte[] Bytes);

public interface IImageProcessingService
{
    Task<IReadOnlyList<ProcessedImageVariant>> GenerateVariantsAsync(Stream original, CancellationToken ct = default);

    /// <summary>
    /// Genera variantes para imágenes anchas (banners) preservando la forma 16:9.
    /// Produce thumb (320x180), medium (800x450), wide (1600x900) y original.
    /// </summary>
    Task<IReadOnlyList<ProcessedImageVariant>> GenerateWideVariantsAsync(Stream original, CancellationToken ct = default);
}
