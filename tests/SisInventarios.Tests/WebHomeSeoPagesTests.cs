/*
 * Integration tests for the home page config, SEO settings, content pages, the 404 log and draft
 * previews. They sign in through the shared ApiFactory fixture and send commands through the
 * returned mediator. The Home and Seo builders return full inputs that differ only in one title,
 * so tests can tell saves and previews apart. The preview test reads drafts back over a separate
 * HTTP client from public preview URLs built from the tokens that the preview commands return.
 */
using System.Net.Http.Json;
using System.Text.Json;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.Web404.GetWeb404Log;
using SisInventarios.Application.UseCases.Web.WebAudit.GetWebAuditLog;
using SisInventarios.Application.UseCases.Web.WebHome.CreateHomePreview;
using SisInventarios.Application.UseCases.Web.WebHome.GetWebHomeConfig;
using SisInventarios.Application.UseCases.Web.WebHome.UpdateWebHomeConfig;
using SisInventarios.Application.UseCases.Web.WebPages;
using SisInventarios.Application.UseCases.Web.WebPages.CreatePagePreview;
using SisInventarios.Application.UseCases.Web.WebSeo.CreateOffersPreview;
using SisInventarios.Application.UseCases.Web.WebSeo.GetWebSeoSettings;
using SisInventarios.Application.UseCases.Web.WebSeo.UpdateWebSeoSettings;

namespace SisInventarios.Tests;

public sealed class WebHomeSeoPagesTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// B is the fixture's business id. Admin is a fixed id passed as the acting user.
    /// </summary>
    private static readonly Guid B = ApiFactory.BusinessId, Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");

    /// <summary>
    /// Each list in the input holds a single item, so the test can use Assert.Single on what it
    /// reads back.
    /// </summary>
    private static WebHomeConfigInput Home(string title) => new("Bienvenidos", title, "Desc", "Ver", "/ofertas", "home/h", "star",
        [new("19", "Años")], true, "Marcas", [new("Acme", "https://acme.test")],
        [new("home/s1", "Slide", "Sub", "Ir", "/x", null, 0)]);

    private static WebSeoSettingsInput Seo(string title) => new("https://demo.test", title, "|", "Meta", "5491100", "Hola",
        null, null, null, null, "Calle 1", "9-18", "Ofertas", "Semana", "Sub", "tag", "#FF0000", "offers/o", "cover");

    [Fact]
    public async Task Home_saves_and_reads_stat_boxes_brands_and_a_slide()
    {
        var client = await api.LoginAsync();
        await client.Send(new UpdateWebHomeConfigCommand(B, Admin, Home("Hola")));

        var home = await client.Send(new GetWebHomeConfigQuery(B));

        Assert.Equal("Hola", home.HeroTitle);
        Assert.Equal(new WebStatBoxDto("19", "Años"), Assert.Single(home.StatBoxes));
        Assert.Equal(new WebBrandRowDto("Acme", "https://acme.test"), Assert.Single(home.Brands));
        Assert.Equal("home/s1", Assert.Single(home.Slides!).ImagePath);
    }

    [Fact]
    public async Task Seo_with_offers_header_is_saved_and_a_change_shows_in_the_audit_log()
    {
        var client = await api.LoginAsync();
        await client.Send(new UpdateWebSeoSettingsCommand(B, Admin, Seo("Demo")));
        // Saving twice with different site titles gives the second save a change to record in the
        // audit log.
        await client.Send(new UpdateWebSeoSettingsCommand(B, Admin, Seo("Demo 2")));

        var seo = await client.Send(new GetWebSeoSettingsQuery(B));
        Assert.Equal(("Demo 2", "Semana", "offers/o"), (seo.SiteTitle, seo.OffersTitle, seo.OffersImagePath));
        // Index 0 is taken as the latest entry, meaning the audit query returns newest first.
        var last = (await client.Send(new GetWebAuditLogQuery(B)))[0];
        Assert.Equal(("admin", "Editó la configuración SEO"), (last.UserName, last.Summary));
        Assert.Equal("Título del sitio: Demo → Demo 2", last.Changes);
    }

    [Fact]
    public async Task Pages_are_created_listed_opened_edited_published_and_deleted()
    {
        var client = await api.LoginAsync();
        var input = new WebPageInput("envios", "Envíos", null, null, "# Envíos", 0, true, 1);
        var id = await client.Send(new CreateWebPageCommand(B, Admin, input));
        // Creating a second page with the same slug is refused with a message that quotes the
        // slug.
        var dup = await Assert.ThrowsAsync<InvalidOperationException>(() => client.Send(new CreateWebPageCommand(B, Admin, input)));
        Assert.Equal("Ya existe una página con el slug \"envios\".", dup.Message);

        // The `with` expression copies the input and changes only the title and page type.
        await client.Send(new UpdateWebPageCommand(id, B, Admin, input with { Title = "Envíos y retiros", PageType = 1 }));
        await client.Send(new SetWebPagePublishedCommand(id, B, Admin, true));
        var page = await client.Send(new GetWebPageByIdQuery(id));
        Assert.Equal(("Envíos y retiros", 1, true), (page!.Title, page.PageType, page.IsPublished));
        await client.Send(new SetWebPagePublishedCommand(id, B, Admin, false));
        // After unpublishing, the page's status label reads "Borrador". The single page in the
        // list is the one created here.
        Assert.Equal("Borrador", Assert.Single(await client.Send(new GetWebPagesQuery(B))).StatusLabel);

        await client.Send(new DeleteWebPageCommand(id, B, Admin));
        Assert.Empty(await client.Send(new GetWebPagesQuery(B)));
    }

    [Fact]
    public async Task Broken_links_are_listed_newest_first()
    {
        // 404 entries are seeded directly with fixed ids and one older and one newer timestamp.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".web_404_log ("ID_web_404_log", "ID_bussines", path, referer, user_agent, timestamp) VALUES
            ('aaaaaaaa-0000-0000-0000-000000000001', '{B}', '/viejo', NULL, 'bot', '2024-01-01'),
            ('aaaaaaaa-0000-0000-0000-000000000002', '{B}', '/roto', 'https://x.test', 'bot', '2024-02-01')
            """);

        var log = await (await api.LoginAsync()).Send(new GetWeb404LogQuery(B));

        // "/roto" has the later timestamp, so it comes first.
        Assert.Equal(["/roto", "/viejo"], log.Select(l => l.Path));
    }

    [Fact]
    public async Task Each_preview_token_reads_back_its_draft()
    {
        var client = await api.LoginAsync();
        // The portal client comes straight from the factory without LoginAsync and requests the
        // /api/public/preview routes.
        using var portal = api.CreateClient();
        async Task<JsonElement> Read(string kind, string token) =>
            await portal.GetFromJsonAsync<JsonElement>($"/api/public/preview/{kind}/{token}");

        // Each preview command returns a token, and Read turns it into
        // /api/public/preview/{kind}/{token}. The draft title "Borrador" must come back unchanged.
        var home = await Read("home", await client.Send(new CreateHomePreviewCommand(Home("Borrador"))));
        var page = await Read("page", await client.Send(new CreatePagePreviewCommand(new("faq", "Preguntas", null, null, "?", 1, false, 0))));
        var offers = await Read("offers", await client.Send(new CreateOffersHeaderPreviewCommand(new("Hoy", "Ofertas", null, null, "#00FF00", null, "cover"))));

        // Property names are read in camelCase, such as heroTitle and offersColorHex.
        Assert.Equal("Borrador", home.GetProperty("heroTitle").GetString());
        Assert.Equal("Preguntas", page.GetProperty("title").GetString());
        Assert.Equal("#00FF00", offers.GetProperty("offersColorHex").GetString());
    }
}
