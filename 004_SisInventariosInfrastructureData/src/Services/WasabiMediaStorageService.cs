/*
 * Stores and reads media objects in one S3-compatible bucket named in WasabiOptions. It uploads
 * byte arrays under a key, deletes everything under a key prefix page by page, and builds public
 * or presigned GET URLs. It can also download an object fully into memory, returning null when the
 * object is missing. The service owns the S3 client it creates and releases it in Dispose.
 */
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Microsoft.Extensions.Options;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Infrastructure.Services;

public sealed class WasabiMediaStorageService : IMediaStorageService, IDisposable
{
    private readonly WasabiOptions _options;
    private readonly IAmazonS3 _client;

    public WasabiMediaStorageService(IOptions<WasabiOptions> options)
    {
        _options = options.Value;
        // Path-style addressing places the bucket in the URL path of ServiceUrl rather than in the
        // host name.
        var config = new AmazonS3Config
        {
            ServiceURL = _options.ServiceUrl,
            ForcePathStyle = true,
            AuthenticationRegion = _options.Region
        };
        _client = new AmazonS3Client(_options.AccessKey, _options.SecretKey, config);
    }

    public async Task<string> UploadAsync(string key, byte[] content, string contentType, CancellationToken ct = default)
    {
        using var ms = new MemoryStream(content);
        var req = new PutObjectRequest
        {
            BucketName = _options.Bucket,
            Key = key,
            InputStream = ms,
            ContentType = contentType,
            DisablePayloadSigning = true
        };
        await _client.PutObjectAsync(req, ct);
        return key;
    }

    /// <summary>
    /// An empty prefix matches every key in the bucket.
    /// </summary>
    public async Task DeleteByPrefixAsync(string prefix, CancellationToken ct = default)
    {
        string? token = null;
        do
        {
            var list = await _client.ListObjectsV2Async(new ListObjectsV2Request
            {
                BucketName = _options.Bucket,
                Prefix = prefix,
                ContinuationToken = token
            }, ct);

            // An empty page ends the loop at once, so a prefix with no objects costs a single list
            // call.
            if (list.S3Objects is null || list.S3Objects.Count == 0)
                return;

            var delReq = new DeleteObjectsRequest
            {
                BucketName = _options.Bucket,
                Objects = list.S3Objects.Select(o => new KeyVersion { Key = o.Key }).ToList()
            };
            // Each listed page is removed with one batch call, and the next page is requested only
            // while the listing reports truncation.
            await _client.DeleteObjectsAsync(delReq, ct);

            token = list.IsTruncated == true ? list.NextContinuationToken : null;
        } while (token is not null);
    }

    /// <summary>
    /// Trimming both sides gives exactly one slash at the join: a base ending in '/' and a key
    /// starting with '/' still produce 'base/key'.
    /// </summary>
    public string GetPublicUrl(string key)
        => $"{_options.PublicBaseUrl.TrimEnd('/')}/{key.TrimStart('/')}";

    public string GetPresignedUrl(string key, int expiryMinutes = 120)
    {
        var req = new GetPreSignedUrlRequest
        {
            BucketName = _options.Bucket,
            Key = key,
            Verb = HttpVerb.GET,
            Expires = DateTime.UtcNow.AddMinutes(expiryMinutes)
        };
        return _client.GetPreSignedURL(req);
    }

    /// <summary>
    /// Devuelve los bytes + Content-Type del objeto bajo <paramref name="key"/>.
    /// Devuelve null si el objeto no existe.
    /// </summary>
    public async Task<MediaStreamResult?> GetObjectAsync(string key, CancellationToken ct = default)
    {
        try
        {
            // The whole object is buffered in memory before returning. An empty or blank content
            // type becomes application/octet-stream.
            using var resp = await _client.GetObjectAsync(_options.Bucket, key, ct);
            using var ms = new MemoryStream();
            await resp.ResponseStream.CopyToAsync(ms, ct);
            var contentType = string.IsNullOrWhiteSpace(resp.Headers.ContentType)
                ? "application/octet-stream"
                : resp.Headers.ContentType;
            return new MediaStreamResult(ms.ToArray(), contentType);
        }
        catch (Amazon.S3.AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
        {
            return null;
        }
    }

    public void Dispose() => _client.Dispose();
}
