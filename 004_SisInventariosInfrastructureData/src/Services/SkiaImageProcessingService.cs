/*
 * Decodes one uploaded image and encodes each of the four sizes in Sizes twice, as WebP and then
 * as JPEG, giving eight variants in size order. GenerateVariantsAsync crops to a centred square
 * wherever a size's Crop flag is set and only scales the "original" size.
 * GenerateWideVariantsAsync ignores the flag and scales every size to fit, keeping the whole
 * picture. The work runs synchronously and is returned as an already completed task.
 */
using SisInventarios.Application.Common.Interfaces;
using SkiaSharp;

namespace SisInventarios.Infrastructure.Services;

/// <summary>Genera 4 tamaños × 2 formatos con SkiaSharp. Productos: recorte cuadrado centrado.
/// Página (banner): sin recorte, contenido completo escalado.</summary>
public sealed class SkiaImageProcessingService : IImageProcessingService
{
    /// <summary>
    /// Each entry holds the variant name, the pixel limit and whether the product path crops it to
    /// a square of exactly that side.
    /// </summary>
    private static readonly (string Size, int Max, bool Crop)[] Sizes =
    [
        ("thumb", 200, true),
        ("medium", 600, true),
        ("large", 1200, true),
        ("original", 2000, false)
    ];

    public Task<IReadOnlyList<ProcessedImageVariant>> GenerateVariantsAsync(Stream original, CancellationToken ct = default)
    {
        // Decode yields null for unreadable or unsupported data, which is turned into an exception
        // here, so no partial list is ever returned.
        using var src = SKBitmap.Decode(original) ?? throw new InvalidOperationException("No se pudo leer la imagen (formato no soportado o archivo dañado).");
        var list = new List<ProcessedImageVariant>(Sizes.Length * 2);

        foreach (var (size, max, crop) in Sizes)
        {
            // Each scaled bitmap and image is disposed at the end of its iteration, so only the
            // encoded byte arrays outlive the loop.
            using var scaled = crop ? CropSquare(src, max) : FitWithin(src, max);
            using var image = SKImage.FromBitmap(scaled);

            using (var webp = image.Encode(SKEncodedImageFormat.Webp, quality: 82))
                list.Add(new ProcessedImageVariant(size, "webp", "image/webp", webp.ToArray()));

            using (var jpg = image.Encode(SKEncodedImageFormat.Jpeg, quality: 85))
                list.Add(new ProcessedImageVariant(size, "jpg", "image/jpeg", jpg.ToArray()));
        }

        return Task.FromResult<IReadOnlyList<ProcessedImageVariant>>(list);
    }

    public Task<IReadOnlyList<ProcessedImageVariant>> GenerateWideVariantsAsync(Stream original, CancellationToken ct = default)
    {
        using var src = SKBitmap.Decode(original) ?? throw new InvalidOperationException("No se pudo leer la imagen (formato no soportado o archivo dañado).");
        var list = new List<ProcessedImageVariant>(Sizes.Length * 2);

        foreach (var (size, max, _) in Sizes)
        {
            using var scaled = FitWithin(src, max);
            using var image = SKImage.FromBitmap(scaled);

            using (var webp = image.Encode(SKEncodedImageFormat.Webp, quality: 82))
                list.Add(new ProcessedImageVariant(size, "webp", "image/webp", webp.ToArray()));

            using (var jpg = image.Encode(SKEncodedImageFormat.Jpeg, quality: 85))
                list.Add(new ProcessedImageVariant(size, "jpg", "image/jpeg", jpg.ToArray()));
        }

        return Task.FromResult<IReadOnlyList<ProcessedImageVariant>>(list);
    }

    /// <summary>
    /// Takes the largest centred square and resizes it to size×size, scaling up when the source is
    /// smaller. For 3000×2000 and size 600: side 2000, x = 500, y = 0, giving a 600×600 result.
    /// </summary>
    private static SKBitmap CropSquare(SKBitmap src, int size)
    {
        var side = Math.Min(src.Width, src.Height);
        var x = (src.Width - side) / 2;
        var y = (src.Height - side) / 2;

        using var cropped = new SKBitmap();
        // If the subset cannot be extracted, the result falls back to a fitted, non-square bitmap.
        if (!src.ExtractSubset(cropped, SKRectI.Create(x, y, side, side)))
            return FitWithin(src, size);

        var resized = cropped.Resize(new SKImageInfo(size, size), SKSamplingOptions.Default);
        // The copy is taken before cropped is disposed. When resizing fails, the full-size square
        // is returned instead.
        return resized ?? cropped.Copy();
    }

    /// <summary>
    /// Scales down proportionally and never up. For 3000×2000 with maxSize 1200: ratio = min(0.4,
    /// 0.6) = 0.4, giving 1200×800.
    /// </summary>
    private static SKBitmap FitWithin(SKBitmap src, int maxSize)
    {
        var w = src.Width;
        var h = src.Height;
        // Images already within the limit are copied unchanged, so the caller can dispose the
        // result without touching src.
        if (w <= maxSize && h <= maxSize)
            return src.Copy();

        var ratio = Math.Min((double)maxSize / w, (double)maxSize / h);
        // The floor of 1 prevents a zero dimension for very thin images. For 5000×10 at 200: ratio
        // 0.04, height 0.4 rounds to 0 and becomes 1.
        var newW = Math.Max(1, (int)Math.Round(w * ratio));
        var newH = Math.Max(1, (int)Math.Round(h * ratio));

        var resized = src.Resize(new SKImageInfo(newW, newH), SKSamplingOptions.Default);
        return resized ?? src.Copy();
    }
}
