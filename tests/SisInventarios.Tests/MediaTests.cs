/*
 * Checks branch picture uploads, gallery ordering and deletion, and the home hero upload. After
 * each step it fetches stored image variants from /media with an anonymous client to see which
 * files exist. Each test creates its own branch with NewBranch and uploads the same small PNG.
 * Variant URLs are built from the returned PathBase or path plus a suffix such as -thumb.jpg or
 * -large.webp.
 */
using System.Net;
using SisInventarios.Application.UseCases.BranchOffices.BranchMedia;
using SisInventarios.Application.UseCases.Web.WebHome.UploadHomeHeroImage;

namespace SisInventarios.Tests;

public sealed class MediaTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    // A 1×1 PNG.
    private static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

    private Guid NewBranch()
    {
        var id = Guid.NewGuid();
        // The name embeds the id, so every branch gets a distinct name.
        api.Exec($"""INSERT INTO "Us3r_1nv3ntory".branch_office ("ID_branch_office", "ID_bussines", name, state) VALUES ('{id}', '{ApiFactory.BusinessId}', 'Sucursal {id:N}', true)""");
        return id;
    }

    // GET /media without a token, as a WPF <Image> source does.
    private async Task<HttpResponseMessage> MediaAsync(string key) => await api.CreateClient().GetAsync($"/media/{key}");

    [Fact]
    public async Task Branch_picture_upload_is_listed_and_its_thumb_served_from_media()
    {
        var client = await api.LoginAsync();
        var branch = NewBranch();

        // The command returns the new media id, which is compared with the listed one below.
        var id = await client.Send(new UploadBranchMediaCommand(branch, Png, "Fachada"));

        var media = Assert.Single(await client.Send(new GetBranchMediaQuery(branch)));
        Assert.Equal((id, "Fachada"), (media.Id, media.AltText));
        // The thumb variant is served as JPEG even though a PNG was uploaded.
        using var resp = await MediaAsync($"{media.PathBase}-thumb.jpg");
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        Assert.Equal("image/jpeg", resp.Content.Headers.ContentType?.MediaType);
        // An unknown suffix on an existing base path gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await MediaAsync($"{media.PathBase}-nada.jpg")).StatusCode);
    }

    [Fact]
    public async Task Branch_gallery_sets_main_reorders_and_deletes_with_stored_variants()
    {
        var client = await api.LoginAsync();
        var branch = NewBranch();
        var first = await client.Send(new UploadBranchMediaCommand(branch, Png, "Uno"));
        var second = await client.Send(new UploadBranchMediaCommand(branch, Png, "Dos"));

        // Makes the second upload the main one, then puts it first in the order.
        await client.Send(new SetMainBranchMediaCommand(second));
        await client.Send(new ReorderBranchMediaCommand(branch, [second, first]));
        var list = await client.Send(new GetBranchMediaQuery(branch));
        // The listing follows the stored order, and only the chosen item is flagged as main.
        Assert.Equal([(second, true), (first, false)], list.Select(m => (m.Id, m.IsMain)));

        await client.Send(new DeleteBranchMediaCommand(first));
        Assert.Equal(second, Assert.Single(await client.Send(new GetBranchMediaQuery(branch))).Id);
        // list was read before the delete, so list[1] is the first upload; its thumb is removed
        // along with it, while the remaining item's thumb is still served.
        Assert.Equal(HttpStatusCode.NotFound, (await MediaAsync($"{list[1].PathBase}-thumb.jpg")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await MediaAsync($"{list[0].PathBase}-thumb.jpg")).StatusCode);
    }

    [Fact]
    public async Task Empty_branch_picture_is_refused()
    {
        var client = await api.LoginAsync();
        // An empty byte array is refused with this message.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => client.Send(new UploadBranchMediaCommand(NewBranch(), [], "Vacía")));
        Assert.Equal("El archivo de imagen está vacío.", ex.Message);
    }

    [Fact]
    public async Task Home_hero_upload_returns_a_path_that_media_serves()
    {
        var client = await api.LoginAsync();
        var path = await client.Send(new UploadHomeHeroImageCommand(Guid.Empty, Png));

        // The returned path sits under home/ and the fixture business id in N format, with a hero-
        // prefix.
        Assert.StartsWith($"home/{ApiFactory.BusinessId:N}/hero-", path);
        Assert.Equal(HttpStatusCode.OK, (await MediaAsync($"{path}-large.webp")).StatusCode);
    }
}
