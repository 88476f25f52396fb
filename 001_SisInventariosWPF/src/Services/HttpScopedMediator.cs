/*
 * Routes mediator requests from the desktop client to an HTTP API instead of running handlers in
 * process. Send tests the request's concrete type in a fixed order. A login query posts
 * credentials and caches a bearer token and a permissions snapshot, and a permissions query
 * returns that snapshot. Image uploads go as multipart forms, preview drafts as JSON, and anything
 * else goes to one generic endpoint with its type name in a header. Every other path needs a prior
 * successful login, because it reads the token or permissions that login stores. API failures
 * surface as InvalidOperationException carrying the server's message or a fallback.
 */
using System.Net.Http.Json;
using System.Text.Json;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Auth;

namespace SisInventarios.WPF.Services;

public sealed class HttpScopedMediator : IScopedMediator
{
    /// <summary>
    /// Every request below uses a relative path, so this client needs a BaseAddress or the sends
    /// throw.
    /// </summary>
    private readonly HttpClient _http;

    /// <summary>
    /// Set only by a successful login and never cleared here; a 401 login returns null and leaves
    /// any earlier token in place.
    /// </summary>
    private string? _token;
    /// <summary>
    /// Built from the login response and handed back unchanged to every permissions query; null
    /// until the first successful login.
    /// </summary>
    private UserPermissionsDto? _perms;

    public HttpScopedMediator(HttpClient http) => _http = http;

    /// <summary>
    /// The first matching type check wins. Results pass through object because TResponse is
    /// generic, so a caller whose TResponse differs from the branch's real type gets an
    /// InvalidCastException.
    /// </summary>
    public async Task<TResponse> Send<TResponse>(MediatR.IRequest<TResponse> request,
        CancellationToken ct = default)
    {
        // 1) Login — special endpoint that doubles as the session grant.
        if (request is SisInventarios.Application.UseCases.Auth.AuthenticateUser.AuthenticateUserQuery login)
            return (TResponse)(object)await LoginAsync(login.UserName, login.Password, ct);

        // 2) Permissions snapshot the login already handed to us.
        if (request is SisInventarios.Application.UseCases.Auth.LoadUserPermissions.LoadUserPermissionsQuery)
            return (TResponse)(object)(_perms ?? throw new InvalidOperationException("No hay sesión activa."));

        // 3) Home hero image upload → multipart, returns the stored URL.
        if (request is SisInventarios.Application.UseCases.Web.WebHome.UploadHomeHeroImage.UploadHomeHeroImageCommand hero)
        {
            // The using disposes the multipart body, including the file part, once the awaited
            // upload has finished.
            using var content = BuildFile(hero.Content);
            return (TResponse)(object)await PostMultipartAsync<string>("/api/upload/home-hero", content, ct);
        }

        // 3b) Home slide image upload → multipart, returns the stored URL.
        if (request is SisInventarios.Application.UseCases.Web.WebHome.UploadHomeSlideImage.UploadHomeSlideImageCommand slideUp)
        {
            using var content = BuildFile(slideUp.Content);
            return (TResponse)(object)await PostMultipartAsync<string>("/api/upload/home-slide", content, ct);
        }

        // Category media, category cover and offers media use the same single-file upload as the
        // home images and only change the endpoint.
        if (request is SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryMedia.UploadWebCategoryMediaCommand catMedia)
        {
            using var content = BuildFile(catMedia.Content);
            return (TResponse)(object)await PostMultipartAsync<string>("/api/upload/category-media", content, ct);
        }

        if (request is SisInventarios.Application.UseCases.Web.WebCategories.UploadWebCategoryCover.UploadWebCategoryCoverCommand catCover)
        {
            using var content = BuildFile(catCover.Content);
            return (TResponse)(object)await PostMultipartAsync<string>("/api/upload/category-cover", content, ct);
        }

        if (request is SisInventarios.Application.UseCases.Web.WebSeo.UploadOffersMedia.UploadOffersMediaCommand offersMedia)
        {
            using var content = BuildFile(offersMedia.Content);
            return (TResponse)(object)await PostMultipartAsync<string>("/api/upload/offers-media", content, ct);
        }

        // 4) Preview drafts → POST JSON, returns a preview token.
        if (request is SisInventarios.Application.UseCases.Web.WebHome.CreateHomePreview.CreateHomePreviewCommand preview)
            return (TResponse)(object)await CreatePreviewAsync("/api/web-preview", preview.Draft, ct);

        if (request is SisInventarios.Application.UseCases.Web.WebPages.CreatePagePreview.CreatePagePreviewCommand page)
            return (TResponse)(object)await CreatePreviewAsync("/api/web-page-preview", page.Draft, ct);

        if (request is SisInventarios.Application.UseCases.Web.WebSeo.CreateOffersPreview.CreateOffersHeaderPreviewCommand ofPreview)
            return (TResponse)(object)await CreatePreviewAsync("/api/web-offers-preview", ofPreview.Draft, ct);

        // 5) Product picture upload → multipart, returns the new media id.
        if (request is SisInventarios.Application.UseCases.Web.WebProducts.UploadProductMedia.UploadProductMediaCommand prodMedia)
        {
            using var content = BuildFile(prodMedia.Content);
            // Extra form fields go beside the file part; the id is sent as its string form.
            content.Add(new StringContent(prodMedia.WebProductId.ToString()), "webProductId");
            // The altText field is omitted entirely when it is null, empty or only whitespace.
            if (!string.IsNullOrWhiteSpace(prodMedia.AltText))
                content.Add(new StringContent(prodMedia.AltText!), "altText");
            return (TResponse)(object)await PostMultipartAsync<Guid>("/api/upload/product-media", content, ct);
        }

        // 5b) Branch picture upload → multipart, returns the new media id.
        if (request is SisInventarios.Application.UseCases.BranchOffices.BranchMedia.UploadBranchMediaCommand branchMedia)
        {
            using var content = BuildFile(branchMedia.Content);
            content.Add(new StringContent(branchMedia.BranchOfficeId.ToString()), "branchOfficeId");
            if (!string.IsNullOrWhiteSpace(branchMedia.AltText))
                content.Add(new StringContent(branchMedia.AltText!), "altText");
            return (TResponse)(object)await PostMultipartAsync<Guid>("/api/upload/branch-media", content, ct);
        }

        // 6) Everything else — generic POST to the mediator endpoint.
        return await SendBusAsync<TResponse>(request, ct);
    }

    /// <summary>
    /// Void commands reuse the bus path with Unit, and a 204 reply yields default, so the API can
    /// answer them with no body.
    /// </summary>
    public Task Send(MediatR.IRequest request, CancellationToken ct = default)
        => SendBusAsync<MediatR.Unit>(request, ct);

    /// <summary>
    /// A 401 means rejected credentials and returns null without touching the cached session; any
    /// other failure status throws HttpRequestException from EnsureSuccessStatusCode.
    /// </summary>
    private async Task<AuthenticatedUserDto?> LoginAsync(string userName, string password,
        CancellationToken ct)
    {
        using var resp = await _http.PostAsJsonAsync("/auth/login",
            new { userName, password }, Json, ct);
        if (resp.StatusCode == System.Net.HttpStatusCode.Unauthorized) return null;
        resp.EnsureSuccessStatusCode();

        var dto = await resp.Content.ReadFromJsonAsync<LoginResponse>(Json, ct)
                  ?? throw new InvalidOperationException("Respuesta de login inválida.");

        _token = dto.Token;
        // Each inner ActionsByScreen array supplies its first two elements as a (screen, action)
        // pair, for example ["sales","delete"] becomes ("sales","delete"). A shorter array throws,
        // and a branch id that is not a valid Guid throws FormatException.
        var p = dto.Permissions;
        _perms = new UserPermissionsDto(
            p.Screens, p.Actions,
            new List<(string S, string A)>(p.ActionsByScreen.Select(a => (a[0], a[1]))),
            new List<Guid>(p.Branches.Select(Guid.Parse)),
            p.CanDeleteSales, p.CanViewInventoryBranch, p.CanViewSalesBranch, p.CanViewInvestedValue);

        return new AuthenticatedUserDto(dto.UserId, dto.UserName, dto.FullName,
            dto.BusinessId, dto.IsSysAdmin, dto.RoleId);
    }

    /// <summary>
    /// All bus traffic goes to one endpoint, and the server learns which request it received only
    /// from the X-Request-Type header.
    /// </summary>
    private async Task<TResponse> SendBusAsync<TResponse>(object request, CancellationToken ct)
    {
        if (_token is null)
            throw new InvalidOperationException("No hay sesión activa. Iniciá sesión primero.");

        using var req = new HttpRequestMessage(HttpMethod.Post, "/api/mediate");
        req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _token);
        // Identify the concrete request type from the C# object so the API knows
        // what to deserialize the body into.
        req.Headers.Add("X-Request-Type", request.GetType().FullName);
        // Passing the runtime type serializes every property of the concrete request rather than
        // those of the static object type.
        req.Content = JsonContent.Create(request, request.GetType(), null, Json);

        using var resp = await _http.SendAsync(req, ct);
        // 204 returns default: null for reference types, zero or empty for value types.
        if (resp.StatusCode == System.Net.HttpStatusCode.NoContent)
            return default!;
        if (!resp.IsSuccessStatusCode)
            throw new InvalidOperationException(await ProblemDetailAsync(resp, ct));

        // A literal JSON null body comes back as null despite the non-nullable TResponse.
        return await resp.Content.ReadFromJsonAsync<TResponse>(Json, ct)!;
    }

    // Sends a draft to a preview endpoint and returns the preview token.
    private async Task<string> CreatePreviewAsync(string url, object draft, CancellationToken ct)
    {
        if (_token is null)
            throw new InvalidOperationException("No hay sesión activa. Iniciá sesión primero.");

        using var req = new HttpRequestMessage(HttpMethod.Post, url)
        {
            Content = JsonContent.Create(draft, draft.GetType(), null, Json)
        };
        req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _token);

        using var resp = await _http.SendAsync(req, ct);
        if (!resp.IsSuccessStatusCode)
            throw new InvalidOperationException(await ProblemDetailAsync(resp, ct));

        // The response must be a JSON object with a string "token" property. A missing, null or
        // non-string value raises the preview error, and a non-object body makes TryGetProperty
        // throw.
        await using var stream = await resp.Content.ReadAsStreamAsync(ct);
        using var doc = await JsonDocument.ParseAsync(stream, cancellationToken: ct);
        return doc.RootElement.TryGetProperty("token", out var t) && t.GetString() is { } token
            ? token
            : throw new InvalidOperationException("La API no devolvió un token de vista previa.");
    }

    // Wraps raw image bytes as a multipart file part the API upload endpoints accept.
    private static MultipartFormDataContent BuildFile(byte[] bytes)
    {
        // Every upload uses the form field "file" with the fixed file name "image" and a generic
        // binary content type, so the server cannot rely on either to learn the image format.
        var content = new MultipartFormDataContent();
        var file = new ByteArrayContent(bytes);
        file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
        content.Add(file, name: "file", fileName: "image");
        return content;
    }

    // Sends a multipart upload and returns the JSON response bound to `T`.
    private async Task<T> PostMultipartAsync<T>(string url, MultipartFormDataContent content, CancellationToken ct)
    {
        if (_token is null)
            throw new InvalidOperationException("No hay sesión activa. Iniciá sesión primero.");

        using var req = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        req.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _token);

        using var resp = await _http.SendAsync(req, ct);
        if (!resp.IsSuccessStatusCode)
            throw new InvalidOperationException(await ProblemDetailAsync(resp, ct));
        // Upload endpoints answer with bare JSON values, either a quoted URL string or a Guid,
        // which bind directly to T.
        return await resp.Content.ReadFromJsonAsync<T>(Json, ct)!;
    }

    /// <summary>
    /// Turns an error response into a user-facing message. A string "detail" is preferred, then a
    /// string "error". A body that is empty, is not JSON or is not an object throws inside the try
    /// and falls through to the status-based fallback.
    /// </summary>
    private static async Task<string> ProblemDetailAsync(HttpResponseMessage resp, CancellationToken ct)
    {
        try
        {
            await using var stream = await resp.Content.ReadAsStreamAsync(ct);
            using var doc = await JsonDocument.ParseAsync(stream, cancellationToken: ct);
            if (doc.RootElement.TryGetProperty("detail", out var d) && d.GetString() is { } detail)
                return detail;
            if (doc.RootElement.TryGetProperty("error", out var e) && e.GetString() is { } err)
                return err;
        }
        catch { /* not a JSON problem detail */ }

        // Only 401 gets the session-expired message; every other status, such as 403 or 500
        // without a readable body, gets the generic failure text.
        return resp.StatusCode == System.Net.HttpStatusCode.Unauthorized
            ? "Tu sesión expiró. Iniciá sesión de nuevo."
            : "No se pudo completar la operación.";
    }

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reads, so the PascalCase records
    /// below bind to camelCase API JSON.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    // ----- local mirror of the API's login response (casing is via Json options) -----
    private sealed record LoginResponse(string Token, Guid UserId, string UserName, string FullName,
        Guid? BusinessId, bool IsSysAdmin, Guid? RoleId, LoginPerms Permissions);

    /// <summary>
    /// Branches arrive as strings and are parsed into Guids during login. ActionsByScreen arrives
    /// as an array of arrays rather than objects, which is why login indexes into it.
    /// </summary>
    private sealed record LoginPerms(
        string[] Screens, string[] Actions, string[][] ActionsByScreen, string[] Branches,
        bool CanDeleteSales, bool CanViewInventoryBranch, bool CanViewSalesBranch,
        bool CanViewInvestedValue);
}
