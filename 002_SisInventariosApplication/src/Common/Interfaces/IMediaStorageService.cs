/*
 * Declares object storage addressed by string keys. Upload returns a string, objects can be read
 * back or deleted by prefix, and public and presigned URLs are built synchronously.
 */
namespace SisInventarios.Application.Common.Interfaces;

public sealed record MediaStreamResult(byte[] Content, string? ContentType);

public interface IMediaStorageService
{
    Task<string> UploadAsync(string key, byte[] content, string contentType, CancellationToken ct = default);
    Task DeleteByPrefixAsync(string prefix, CancellationToken ct = default);
    string GetPublicUrl(string key);
    /// <summary>
    /// Presigned URLs default to an expiry of 120 minutes.
    /// </summary>
    string GetPresignedUrl(string key, int expiryMinutes = 120);
    Task<MediaStreamResult?> GetObjectAsync(string key, CancellationToken ct = default);
}
