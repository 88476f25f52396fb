/*
 * Holds the bucket connection settings for WasabiMediaStorageService.
 */
namespace SisInventarios.Infrastructure.Services;

public sealed class WasabiOptions
{
    public string AccessKey { get; set; } = "";
    public string SecretKey { get; set; } = "";
    public string Bucket { get; set; } = "";
    public string Region { get; set; } = "";
    public string ServiceUrl { get; set; } = "";
    public string PublicBaseUrl { get; set; } = "";

    /// <summary>
    /// Region and PublicBaseUrl are not required here. Only the credentials, the bucket and the
    /// service URL must be non-blank.
    /// </summary>
    public bool IsConfigured =>
        !string.IsNullOrWhiteSpace(AccessKey) &&
        !string.IsNullOrWhiteSpace(SecretKey) &&
        !string.IsNullOrWhiteSpace(Bucket) &&
        !string.IsNullOrWhiteSpace(ServiceUrl);
}
