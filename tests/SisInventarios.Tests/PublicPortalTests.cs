/*
 * Checks the anonymous /api/public endpoints against one fixed data set written by Seed. Seed runs
 * in the constructor, which xUnit calls once per test. Every insert ends in ON CONFLICT DO
 * NOTHING, so later runs keep the first rows instead of failing. Ids are fixed strings built from
 * E, so tests can name rows directly. Get, Status and Slugs call a route under /api/public and
 * return the deserialized body, only the status code, or the slugs of a paged product list.
 */
using System.Net;
using System.Net.Http.Json;
using Npgsql;
using SisInventarios.Application.DTOs.Public;
using SkiaSharp;

namespace SisInventarios.Tests;

/// <summary>The /api/public routes the public site reads, without login, for the company of Portal:BusinessId.</summary>
public sealed class PublicPortalTests : IClassFixture<ApiFactory>
{
    private readonly ApiFactory api;
    private readonly HttpClient http;

    public PublicPortalTests(ApiFactory api)
    {
        this.api = api;
        // Seed runs before the client is created, so each test reads the seeded rows.
        api.Exec(Seed);
        http = api.CreateClient();
    }

    // Visible: martillo (core price 10, featured, badge), taladro (200, offer 150), brocha (30, "pinturas").
    // Hidden: borrador (unpublished), en-oculta (unpublished category), descontinuado (core product off).
    private const string B = "'11111111-1111-1111-1111-111111111111'", E = "e1400000-0000-0000-";
    /// <summary>
    /// Every fixed id is E, then a group for its table (0001- products, 0002- status prices, 0005-
    /// web products and so on), then a running number. Core prices are the last digit of the code
    /// times 10, so P1 to P5 cost 10 to 50. Each price row id is the product id with 0001- swapped
    /// for 0002-. Web product rows come from the VALUES columns (n, web category, product, name,
    /// slug, web price, offer, badge, published, featured), with the offer window spanning now.
    /// </summary>
    private const string Seed = $$"""
        SET search_path TO "Us3r_1nv3ntory";
        INSERT INTO category ("ID_category", "ID_bussines", name, state) VALUES
          ('{{E}}0000-000000000001', {{B}}, 'Ferretería', true) ON CONFLICT DO NOTHING;
        INSERT INTO product_status ("ID_product_status", "ID_bussines", name, state) VALUES
          ('{{E}}0000-000000000002', {{B}}, 'Nuevo', true) ON CONFLICT DO NOTHING;
        INSERT INTO product ("ID_product", "ID_category", code, name, state) VALUES
          ('{{E}}0001-000000000001', '{{E}}0000-000000000001', 'P1', 'Martillo', true),
          ('{{E}}0001-000000000002', '{{E}}0000-000000000001', 'P2', 'Taladro', true),
          ('{{E}}0001-000000000003', '{{E}}0000-000000000001', 'P3', 'Brocha', true),
          ('{{E}}0001-000000000004', '{{E}}0000-000000000001', 'P4', 'Borrador', true),
          ('{{E}}0001-000000000005', '{{E}}0000-000000000001', 'P5', 'Viejo', false) ON CONFLICT DO NOTHING;
        INSERT INTO product_status_price ("ID_product_status_price", "ID_product_status", "ID_product", price)
          SELECT replace(p."ID_product"::text, '0001-', '0002-')::uuid, '{{E}}0000-000000000002', p."ID_product",
                 right(p.code, 1)::int * 10
          FROM product p WHERE p.code LIKE 'P_' ON CONFLICT DO NOTHING;
        INSERT INTO web_badge ("ID_web_badge", "ID_bussines", name, sort_order, is_active, create_date) VALUES
          ('{{E}}0003-000000000001', {{B}}, 'Nuevo', 1, true, now()),
          ('{{E}}0003-000000000002', {{B}}, 'Agotado', 2, false, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_category ("ID_web_category", "ID_bussines", "ID_category", slug, name, is_active, is_published, sort_order, create_date) VALUES
          ('{{E}}0004-000000000001', {{B}}, '{{E}}0000-000000000001', 'herramientas', 'Herramientas', true, true, 1, now()),
          ('{{E}}0004-000000000002', {{B}}, '{{E}}0000-000000000001', 'pinturas', 'Pinturas', true, true, 2, now()),
          ('{{E}}0004-000000000003', {{B}}, '{{E}}0000-000000000001', 'oculta', 'Oculta', true, false, 3, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_product ("ID_web_product", "ID_bussines", "ID_web_category", "ID_product", "ID_product_status_price", name, slug,
                                 web_price, offer_price, offer_start_date, offer_end_date, "ID_web_badge", is_active, is_published, is_featured, sort_order, create_date)
          SELECT ('{{E}}0005-00000000000' || n)::uuid, {{B}}, ('{{E}}0004-00000000000' || c)::uuid,
                 ('{{E}}0001-00000000000' || p)::uuid, ('{{E}}0002-00000000000' || p)::uuid, name, slug, wp, op,
                 now() - interval '1 day', now() + interval '1 day', b::uuid, true, pub, feat, n, now()
          FROM (VALUES (1, 1, 1, 'Martillo', 'martillo', NULL::numeric, NULL::numeric, '{{E}}0003-000000000001', true, true),
                       (2, 1, 2, 'Taladro', 'taladro', 200, 150, NULL, true, false),
                       (3, 2, 3, 'Brocha', 'brocha', NULL, NULL, NULL, true, false),
                       (4, 1, 4, 'Borrador', 'borrador', NULL, NULL, NULL, false, true),
                       (5, 3, 4, 'En oculta', 'en-oculta', NULL, NULL, NULL, true, false),
                       (6, 1, 5, 'Descontinuado', 'descontinuado', NULL, NULL, NULL, true, false)) v(n, c, p, name, slug, wp, op, b, pub, feat)
          ON CONFLICT DO NOTHING;
        INSERT INTO branch_office ("ID_branch_office", "ID_bussines", name, address, "ID_department", hours, state) VALUES
          ('{{E}}0006-000000000001', {{B}}, 'Central', 'Zona 1', 'd0000000-0000-0000-0000-000000000001', '8 a 17', true),
          ('{{E}}0006-000000000002', {{B}}, 'Cerrada', 'Zona 2', NULL, NULL, false) ON CONFLICT DO NOTHING;
        INSERT INTO branch_office_inventory ("ID_branch_office_inventory", "ID_product", "ID_branch_office", "ID_product_status_price", amount) VALUES
          ('{{E}}0007-000000000001', '{{E}}0001-000000000001', '{{E}}0006-000000000001', '{{E}}0002-000000000001', 5) ON CONFLICT DO NOTHING;
        INSERT INTO web_page ("ID_web_page", "ID_bussines", slug, title, page_type, show_in_footer, sort_order, is_published, create_date) VALUES
          ('{{E}}0008-000000000001', {{B}}, 'nosotros', 'Nosotros', 0, true, 1, true, now()),
          ('{{E}}0008-000000000002', {{B}}, 'pendiente', 'Pendiente', 0, true, 2, false, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_redirect ("ID_web_redirect", "ID_bussines", from_slug, to_slug, redirect_type, create_date) VALUES
          ('{{E}}0009-000000000001', {{B}}, 'viejo', 'nuevo', 301, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_home_config ("ID_bussines", hero_title, brands_enabled, stat_boxes) VALUES
          ({{B}}, 'Bienvenidos', true,
           '[{"value":"19","label":"Años de experiencia","long_value":false},{"value":"500","label":"Clientes"},{"value":"","label":"Vacía"}]') ON CONFLICT DO NOTHING;
        INSERT INTO web_brand ("ID_web_brand", "ID_bussines", name, sort_order, is_active, create_date) VALUES
          ('{{E}}000a-000000000001', {{B}}, 'Marca A', 1, true, now()),
          ('{{E}}000a-000000000002', {{B}}, 'Marca B', 2, false, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_home_slide ("ID_web_home_slide", "ID_bussines", image_path, "ID_web_product", link_url, sort_order, is_active, create_date) VALUES
          ('{{E}}000b-000000000001', {{B}}, 'slide1', '{{E}}0005-000000000002', NULL, 1, true, now()),
          ('{{E}}000b-000000000002', {{B}}, 'slide2', NULL, NULL, 2, false, now()),
          ('{{E}}000b-000000000003', {{B}}, 'slide3', NULL, 'javascript:alert(1)', 3, true, now()) ON CONFLICT DO NOTHING;
        INSERT INTO web_seo_settings ("ID_bussines", site_title) VALUES ({{B}}, 'Ferretería Demo') ON CONFLICT DO NOTHING;
        """;

    /// <summary>
    /// GetFromJsonAsync throws on a non-success status, so this helper is used only for routes that
    /// are expected to answer.
    /// </summary>
    private Task<T?> Get<T>(string route) => http.GetFromJsonAsync<T>("/api/public/" + route);

    /// <summary>
    /// Reads only the status code, for routes expected to answer 404.
    /// </summary>
    private async Task<HttpStatusCode> Status(string route) => (await http.GetAsync("/api/public/" + route)).StatusCode;

    /// <summary>
    /// Reduces the items of a paged product list to their slugs, in the order returned.
    /// </summary>
    private async Task<string[]> Slugs(string route) =>
        (await Get<PagedResult<PublicProductCardDto>>(route))!.Items.Select(p => p.Slug).ToArray();

    [Fact]
    public async Task Settings_come_from_the_seo_settings()
    {
        Assert.Equal("Ferretería Demo", (await Get<PublicSettingsDto>("settings"))!.SiteTitle);
    }

    [Fact]
    public async Task Home_returns_its_stat_boxes_and_active_brands_and_slides_with_safe_links()
    {
        var home = (await Get<PublicHomeDto>("home"))!;

        Assert.Equal("Bienvenidos", home.HeroTitle);
        // The box with an empty value is left out, and each box is compared on value and label
        // only.
        Assert.Equal([new("19", "Años de experiencia"), new("500", "Clientes")], home.StatBoxes);
        // Marca B is inactive, so only Marca A is listed.
        Assert.Equal(["Marca A"], home.Brands.Select(b => b.Name));
        // slide1 links to the taladro web product, slide2 is inactive and skipped, and slide3's
        // javascript: link comes back as a null Href.
        Assert.Equal(["/producto/taladro", null], home.Slides.Select(s => s.Href));
    }

    [Fact]
    public async Task Categories_are_the_published_ones_with_their_visible_products()
    {
        var categories = (await Get<PublicCategoryDto[]>("categories"))!;

        // herramientas counts martillo and taladro but not borrador (unpublished) or descontinuado
        // (core product off); oculta is unpublished, so it is not listed at all.
        Assert.Equal([("herramientas", 2), ("pinturas", 1)], categories.Select(c => (c.Slug, c.ProductCount)));
    }

    [Fact]
    public async Task Product_list_shows_published_products_with_paging_and_filters()
    {
        var all = (await Get<PagedResult<PublicProductCardDto>>("products"))!;
        // Three visible products, and page 1 when no page is asked for.
        Assert.Equal((3, 1), (all.Total, all.Page));
        // The default order follows the web products' sort_order.
        Assert.Equal(["martillo", "taladro", "brocha"], all.Items.Select(p => p.Slug));

        // Sorted by name the order is Brocha, Martillo, Taladro, so page 2 with a page size of 1
        // holds martillo while Total stays 3.
        var page2 = (await Get<PagedResult<PublicProductCardDto>>("products?sort=name&page=2&pageSize=1"))!;
        Assert.Equal((3, "martillo"), (page2.Total, Assert.Single(page2.Items).Slug));
        Assert.Equal(["brocha"], await Slugs("products?categorySlug=pinturas"));
        // search matches part of a product name.
        Assert.Equal(["taladro"], await Slugs("products?search=tal"));
        // The offer price (150, not 200) is the one filtered on.
        Assert.Equal(["brocha", "taladro"], await Slugs("products?minPrice=25&maxPrice=160&sort=price_asc"));
    }

    [Fact]
    public async Task Product_by_slug_shows_its_offer_and_only_visible_related_products()
    {
        var product = (await Get<PublicProductDetailDto>("products/taladro"))!;

        // Price is the offer of 150 and OldPrice the web price of 200; (200 − 150) / 200 gives a
        // 25 percent discount.
        Assert.Equal((150m, 200m, true, 25), (product.Price, product.OldPrice, product.IsOnOffer, product.DiscountPercent));
        // brocha is in another web category; borrador and descontinuado share taladro's category
        // but are hidden.
        Assert.Equal(["martillo"], product.Related.Select(p => p.Slug));
        // Each hidden reason gives 404: an unpublished product, an unpublished category and an
        // inactive core product.
        foreach (var hidden in new[] { "borrador", "en-oculta", "descontinuado" })
            Assert.Equal(HttpStatusCode.NotFound, await Status("products/" + hidden));
    }

    [Fact]
    public async Task Featured_are_the_visible_featured_products()
    {
        var featured = (await Get<PublicProductCardDto[]>("featured"))!;

        // borrador is also featured but unpublished. martillo carries the active badge "Nuevo" and
        // the stock status "in" from its 5 units at Central.
        Assert.Equal(("martillo", "Nuevo", "in"), (Assert.Single(featured).Slug, featured[0].BadgeName, featured[0].StockStatus));
    }

    [Fact]
    public async Task Badges_are_the_active_ones()
    {
        // Agotado is inactive; the expected slug is the lowercase form of the active badge's name.
        Assert.Equal(["nuevo"], (await Get<PublicBadgeDto[]>("badges"))!.Select(b => b.Slug));
    }

    [Fact]
    public async Task Logo_is_not_found_until_set_then_comes_back_resized()
    {
        // The logo route answers 404 before this test stores a logo.
        Assert.Equal(HttpStatusCode.NotFound, await Status("logo"));
        // A blank 40×20 bitmap is encoded as PNG and becomes the business's logo.
        using var bitmap = new SKBitmap(40, 20);
        var png = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
        // The '\x…' hex literal is PostgreSQL's bytea form, which stores the raw PNG bytes.
        api.Exec($"""UPDATE "Us3r_1nv3ntory".business SET "LogoData" = '\x{Convert.ToHexString(png)}' WHERE "ID_bussines" = '{ApiFactory.BusinessId}'""");

        using var resp = await http.GetAsync("/api/public/logo?maxWidth=10");

        Assert.Equal("image/png", resp.Content.Headers.ContentType!.MediaType);
        using var logo = SKBitmap.Decode(await resp.Content.ReadAsByteArrayAsync());
        // maxWidth 10 scales 40×20 by a quarter to 10×5, keeping the aspect ratio.
        Assert.Equal((10, 5), (logo.Width, logo.Height));
        // Without maxWidth, the stored bytes come back unchanged.
        Assert.Equal(png, await http.GetByteArrayAsync("/api/public/logo"));
    }

    [Fact]
    public async Task Page_by_slug_only_when_published()
    {
        Assert.Equal("Nosotros", (await Get<PublicPageDto>("pages/nosotros"))!.Title);
        // A page with is_published false answers 404.
        Assert.Equal(HttpStatusCode.NotFound, await Status("pages/pendiente"));
    }

    [Fact]
    public async Task Footer_pages_are_the_published_ones()
    {
        // pendiente has show_in_footer set but is unpublished, so only nosotros is listed.
        Assert.Equal(["nosotros"], (await Get<PublicPageLinkDto[]>("footer-pages"))!.Select(p => p.Slug));
    }

    [Fact]
    public async Task Branches_are_the_active_ones()
    {
        var branch = Assert.Single((await Get<PublicBranchDto[]>("branches"))!);

        // Cerrada has state false and is left out; the department code is expected for the
        // department id seeded on Central.
        Assert.Equal(("Central", "GT-GU"), (branch.Name, branch.DepartmentCode));
    }

    [Fact]
    public async Task Branch_by_id_only_when_active()
    {
        Assert.Equal("8 a 17", (await Get<PublicBranchDetailDto>("branches/e1400000-0000-0000-0006-000000000001"))!.Hours);
        // Cerrada is inactive, so its id gives 404.
        Assert.Equal(HttpStatusCode.NotFound, await Status("branches/e1400000-0000-0000-0006-000000000002"));
    }

    [Fact]
    public async Task Redirect_by_slug_or_not_found()
    {
        // The DTO carries the target slug and the redirect type as stored.
        Assert.Equal(new PublicRedirectDto("nuevo", 301), await Get<PublicRedirectDto>("redirects/viejo"));
        Assert.Equal(HttpStatusCode.NotFound, await Status("redirects/otro"));
    }

    [Fact]
    public async Task Not_found_visit_is_logged()
    {
        // The endpoint takes a path, a referer and a user agent, and answers 204 No Content.
        using var resp = await http.PostAsJsonAsync("/api/public/404", new { path = "/no-existe", referer = "https://google.com", userAgent = "Test" });

        Assert.Equal(HttpStatusCode.NoContent, resp.StatusCode);
        // Reads web_404_log directly through Npgsql with the fixture's connection string; the
        // count of 1 relies on no other test logging this path with this user agent.
        await using var conn = new NpgsqlConnection(api.ConnectionString);
        conn.Open();
        await using var cmd = new NpgsqlCommand("""SELECT count(*) FROM "Us3r_1nv3ntory".web_404_log WHERE path = '/no-existe' AND user_agent = 'Test'""", conn);
        Assert.Equal(1L, await cmd.ExecuteScalarAsync());
    }
}
