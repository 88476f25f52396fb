/*
 * Integration tests for the web catalog admin use cases: web categories, web products with specs,
 * related products and media, and badges. Each test signs in through the shared ApiFactory fixture
 * and sends commands and queries through the returned HttpScopedMediator. It then checks results
 * through list queries or through raw SQL against the inventory schema. Core category, status and
 * price rows are seeded with direct SQL because the web entities point at them. Every seeded id
 * and slug is derived from a new Guid so tests sharing one fixture database do not collide.
 */
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebBadges.CreateWebBadge;
using SisInventarios.Application.UseCases.Web.WebBadges.DeleteWebBadge;
using SisInventarios.Application.UseCases.Web.WebBadges.GetAllWebBadgesAdmin;
using SisInventarios.Application.UseCases.Web.WebBadges.UpdateWebBadge;
using SisInventarios.Application.UseCases.Web.WebCategories.CreateWebCategory;
using SisInventarios.Application.UseCases.Web.WebCategories.DeleteWebCategory;
using SisInventarios.Application.UseCases.Web.WebCategories.GetAllWebCategories;
using SisInventarios.Application.UseCases.Web.WebCategories.GetWebCategoryLayout;
using SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryLayout;
using SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryPublished;
using SisInventarios.Application.UseCases.Web.WebCategories.UpdateWebCategory;
using SisInventarios.Application.UseCases.Web.WebProducts.CreateWebProduct;
using SisInventarios.Application.UseCases.Web.WebProducts.DeleteProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.DeleteWebProduct;
using SisInventarios.Application.UseCases.Web.WebProducts.GetAllWebProducts;
using SisInventarios.Application.UseCases.Web.WebProducts.GetProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductOptions;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductRelatedIds;
using SisInventarios.Application.UseCases.Web.WebProducts.GetWebProductSpecs;
using SisInventarios.Application.UseCases.Web.WebProducts.ReorderProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.SetMainProductMedia;
using SisInventarios.Application.UseCases.Web.WebProducts.SetWebProductPublished;
using SisInventarios.Application.UseCases.Web.WebProducts.UpdateWebProduct;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

public sealed class WebCatalogTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Biz is the fixture's business id. User is a fixed id passed as the acting user on commands
    /// that take one.
    /// </summary>
    private static readonly Guid Biz = ApiFactory.BusinessId, User = Guid.Parse("22222222-2222-2222-2222-222222222222");

    // Fails the test unless the SQL condition holds.
    private void Check(string condition) =>
        api.Exec($"DO $$ BEGIN IF NOT ({condition}) THEN RAISE EXCEPTION 'no se cumple'; END IF; END $$");

    /// <summary>
    /// Yields a parenthesised scalar subquery that can sit inside Check. For example,
    /// Count("web_redirect", "x") gives (SELECT count(*) FROM "Us3r_1nv3ntory".web_redirect WHERE
    /// x).
    /// </summary>
    private static string Count(string table, string where) => $"(SELECT count(*) FROM \"Us3r_1nv3ntory\".{table} WHERE {where})";

    // Core category with one product priced in one status; returns (category, product, status price).
    private (Guid Cat, Guid Prod, Guid Psp) CoreProduct()
    {
        // Fresh ids on every call keep rows from different tests apart. The category name embeds
        // its own id, so it is unique too.
        Guid cat = Guid.NewGuid(), st = Guid.NewGuid(), prod = Guid.NewGuid(), psp = Guid.NewGuid();
        // Inserts run in dependency order: category before product, and status before the status
        // price that references both status and product. The price of 100 is what
        // Web_product_is_created_with_specs_and_related_products expects as CorePrice.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".category ("ID_category","ID_bussines",name,state) VALUES ('{cat}','{Biz}','Cat {cat}',true);
            INSERT INTO "Us3r_1nv3ntory".product_status ("ID_product_status","ID_bussines",name,state) VALUES ('{st}','{Biz}','Nuevo',true);
            INSERT INTO "Us3r_1nv3ntory".product ("ID_product","ID_category",code,name,state) VALUES ('{prod}','{cat}','P-1','Taladro',true);
            INSERT INTO "Us3r_1nv3ntory".product_status_price ("ID_product_status_price","ID_product_status","ID_product",price,minimun_price)
            VALUES ('{psp}','{st}','{prod}',100,80);
            """);
        return (cat, prod, psp);
    }

    /// <summary>
    /// Only the core category and the slug vary between calls. The remaining fields are fixed so
    /// the tests compare slugs and names only.
    /// </summary>
    private static WebCategoryInput CatInput(Guid coreCat, string slug) =>
        new(coreCat, "Herramientas", slug, null, null, null, null, null, null, "tool", "#112233", null, null, 1);

    private static Task<Guid> NewCategory(HttpScopedMediator c, Guid coreCat, string slug) =>
        c.Send(new CreateWebCategoryCommand(Biz, User, CatInput(coreCat, slug)));

    /// <summary>
    /// The web price is fixed at 150. An offer of 120 is accepted by the edit test, while 200 is
    /// refused because it is above 150.
    /// </summary>
    private static WebProductInput ProdInput(Guid webCat, Guid prod, Guid psp, string slug, decimal? offer = null) =>
        new(webCat, prod, psp, "Taladro web", slug, null, null, null, 150m, offer, null, null, null, null, false, null, null, 0);

    /// <summary>
    /// The slug is "cat-" plus the core category id in "N" format (32 hex digits, no hyphens). This
    /// lets one test call this helper twice without a slug clash.
    /// </summary>
    private async Task<(Guid WebCat, Guid Prod, Guid Psp)> WebCategoryWithProduct(HttpScopedMediator c)
    {
        var (cat, prod, psp) = CoreProduct();
        return (await NewCategory(c, cat, "cat-" + cat.ToString("N")), prod, psp);
    }

    /// <summary>
    /// Single throws when the id is missing or appears twice, so a lookup also asserts the category
    /// is listed exactly once.
    /// </summary>
    private static async Task<WebCategoryDto> Category(HttpScopedMediator c, Guid id) =>
        (await c.Send(new GetAllWebCategoriesQuery(Biz))).Single(x => x.Id == id);

    /// <summary>
    /// A null WebCategoryId lists products across all categories, so the product is found whichever
    /// web category it belongs to.
    /// </summary>
    private static async Task<WebProductDto> Product(HttpScopedMediator c, Guid id) =>
        (await c.Send(new GetAllWebProductsQuery(Biz, WebCategoryId: null))).Single(x => x.Id == id);

    [Fact]
    public async Task Web_category_is_created_as_draft_and_listed()
    {
        var c = await api.LoginAsync();
        var (cat, _, _) = CoreProduct();

        var id = await NewCategory(c, cat, "herramientas");

        var dto = await Category(c, id);
        Assert.False(dto.IsPublished);
        Assert.Equal(("herramientas", $"Cat {cat}"), (dto.Slug, dto.CoreCategoryName));
        // The audit row is matched by entity id and action code. Exactly one row must exist for
        // the new category.
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 0")} = 1");
    }

    [Fact]
    public async Task Web_category_slug_change_leaves_a_301_redirect()
    {
        var c = await api.LoginAsync();
        var (cat, _, _) = CoreProduct();
        var id = await NewCategory(c, cat, "viejo-slug");

        await c.Send(new UpdateWebCategoryCommand(id, Biz, User, CatInput(cat, "nuevo-slug")));

        Assert.Equal("nuevo-slug", (await Category(c, id)).Slug);
        // The old slug must map to the new one with redirect type 301.
        Check($"{Count("web_redirect", "from_slug = 'viejo-slug' AND to_slug = 'nuevo-slug' AND redirect_type = 301")} = 1");
        // The NOT LIKE pattern rejects a changes_json that mentions "Slug:" twice. This ensures
        // the slug change is recorded once alongside the redirect note.
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 1 AND changes_json LIKE '%redirect 301%' AND changes_json NOT LIKE '%Slug:%Slug:%'")} = 1");
    }

    [Fact]
    public async Task Web_category_is_published_unpublished_and_deactivated()
    {
        var c = await api.LoginAsync();
        var (cat, _, _) = CoreProduct();
        var id = await NewCategory(c, cat, "publicable");

        await c.Send(new SetWebCategoryPublishedCommand(id, Biz, User, true));
        Assert.True((await Category(c, id)).IsPublished);
        await c.Send(new SetWebCategoryPublishedCommand(id, Biz, User, false));
        Assert.False((await Category(c, id)).IsPublished);
        await c.Send(new DeleteWebCategoryCommand(id, Biz, User));

        // After the delete command the category drops out of the list query, even though the test
        // name calls it a deactivation.
        Assert.DoesNotContain(await c.Send(new GetAllWebCategoriesQuery(Biz)), x => x.Id == id);
    }

    [Fact]
    public async Task Category_layout_is_saved_and_read()
    {
        var c = await api.LoginAsync();

        await c.Send(new SetWebCategoryLayoutCommand(Biz, User, "cards2"));

        Assert.Equal("cards2", await c.Send(new GetWebCategoryLayoutQuery(Biz)));
    }

    [Fact]
    public async Task Web_product_is_created_with_specs_and_related_products()
    {
        var c = await api.LoginAsync();
        var (webCat, prod, psp) = await WebCategoryWithProduct(c);
        // The related product is created first so its id can be passed when creating the main
        // product.
        var other = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "otro")));
        var specs = new[] { new WebProductSpecInput("Potencia", "800 W", "Motor", 0), new WebProductSpecInput("Peso", "2 kg", "General", 1) };

        var id = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "taladro"), specs, [other]));

        var dto = await Product(c, id);
        Assert.Equal(("Taladro web", "Nuevo", 100m, false), (dto.Name, dto.CoreStatusName, dto.CorePrice, dto.IsPublished));
        // Specs come back in the order of their sort values 0 and 1, so Potencia precedes Peso.
        Assert.Equal(["Potencia", "Peso"], (await c.Send(new GetWebProductSpecsQuery(id))).Select(s => s.Label));
        Assert.Equal([other], await c.Send(new GetWebProductRelatedIdsQuery(id)));
    }

    [Fact]
    public async Task Web_products_are_listed_by_category_and_offered_as_options()
    {
        var c = await api.LoginAsync();
        var (catA, prodA, pspA) = await WebCategoryWithProduct(c);
        var (catB, prodB, pspB) = await WebCategoryWithProduct(c);
        var a = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(catA, prodA, pspA, "lista-a")));
        var b = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(catB, prodB, pspB, "lista-b")));

        // Filtering by catA returns only product a, because b sits in catB.
        Assert.Equal([a], (await c.Send(new GetAllWebProductsQuery(Biz, catA))).Select(p => p.Id));
        Assert.Contains(await c.Send(new GetAllWebProductsQuery(Biz, null)), p => p.Id == b);
        var options = await c.Send(new GetWebProductOptionsQuery(Biz, a));
        Assert.Contains(options, o => o.Id == b);
        // The options for a include other products such as b but never a itself.
        Assert.DoesNotContain(options, o => o.Id == a);
    }

    [Fact]
    public async Task Web_product_edit_replaces_fields_and_specs()
    {
        var c = await api.LoginAsync();
        var (webCat, prod, psp) = await WebCategoryWithProduct(c);
        var other = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "relacionado")));
        var id = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "editable"),
            [new WebProductSpecInput("Viejo", "x", "G", 0)], [other]));

        // The update resends the full input, a new spec list and the related ids. The old "Viejo"
        // spec must be gone afterwards rather than kept beside "Nuevo".
        await c.Send(new UpdateWebProductCommand(id, Biz, User, ProdInput(webCat, prod, psp, "editado", offer: 120m),
            [new WebProductSpecInput("Nuevo", "y", "G", 0)], [other]));

        var dto = await Product(c, id);
        Assert.Equal(("editado", (decimal?)120m), (dto.Slug, dto.OfferPrice));
        Assert.Equal(["Nuevo"], (await c.Send(new GetWebProductSpecsQuery(id))).Select(s => s.Label));
        Assert.Equal([other], await c.Send(new GetWebProductRelatedIdsQuery(id)));
        // The audit diff records the slug change in the form "Slug: old → new".
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 1 AND changes_json LIKE '%Slug: editable → editado%'")} = 1");
    }

    [Fact]
    public async Task Web_product_edit_is_refused_for_an_offer_above_the_web_price_or_a_taken_slug()
    {
        var c = await api.LoginAsync();
        var (webCat, prod, psp) = await WebCategoryWithProduct(c);
        await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "ocupado")));
        var id = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "libre")));

        // The offer of 200 is above the web price of 150, so the update is refused.
        var offer = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            c.Send(new UpdateWebProductCommand(id, Biz, User, ProdInput(webCat, prod, psp, "libre", offer: 200m))));
        // The slug "ocupado" is already used by the first product, so reusing it for the second
        // product is refused.
        var slug = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            c.Send(new UpdateWebProductCommand(id, Biz, User, ProdInput(webCat, prod, psp, "ocupado"))));

        Assert.Equal("El precio de oferta debe ser mayor a cero y menor al precio web.", offer.Message);
        Assert.Equal("Ya existe un producto web con el slug \"ocupado\".", slug.Message);
    }

    [Fact]
    public async Task Web_product_is_published_unpublished_and_deactivated()
    {
        var c = await api.LoginAsync();
        var (webCat, prod, psp) = await WebCategoryWithProduct(c);
        var id = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "publicar")));

        await c.Send(new SetWebProductPublishedCommand(id, Biz, User, true));
        Assert.True((await Product(c, id)).IsPublished);
        await c.Send(new SetWebProductPublishedCommand(id, Biz, User, false));
        Assert.False((await Product(c, id)).IsPublished);
        await c.Send(new DeleteWebProductCommand(id, Biz, User));

        Assert.DoesNotContain(await c.Send(new GetAllWebProductsQuery(Biz, null)), p => p.Id == id);
        // Four commands touched this id (create, publish, unpublish and delete), and four audit
        // rows are expected for it.
        Check($"{Count("web_audit_log", $"entity_id = '{id}'")} = 4");
    }

    [Fact]
    public async Task Product_gallery_is_listed_main_set_reordered_and_deleted()
    {
        var c = await api.LoginAsync();
        var (webCat, prod, psp) = await WebCategoryWithProduct(c);
        var id = await c.Send(new CreateWebProductCommand(Biz, User, ProdInput(webCat, prod, psp, "galeria")));
        Guid m1 = Guid.NewGuid(), m2 = Guid.NewGuid(), m3 = Guid.NewGuid();
        // Media rows are seeded directly. m1 starts as main with sort order 0, and m2 and m3
        // follow at 1 and 2.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".web_product_media ("ID_web_product_media","ID_web_product",media_type,media_path_base,is_main,sort_order,create_date)
            VALUES ('{m1}','{id}',0,'p/a',true,0,now()), ('{m2}','{id}',0,'p/b',false,1,now()), ('{m3}','{id}',0,'p/c',false,2,now());
            """);
        // The thumbnail URL is built from media_path_base: "p/a" becomes "/media/p/a-thumb.jpg".
        Assert.Equal("/media/p/a-thumb.jpg", (await c.Send(new GetProductMediaQuery(id)))[0].ThumbnailUrl);

        // The order matters. m2 becomes main, the gallery is reordered to m3, m2, m1, and m1 is
        // then deleted. This leaves [m3, m2] with only m2 flagged as main.
        await c.Send(new SetMainProductMediaCommand(m2));
        await c.Send(new ReorderProductMediaCommand(id, [m3, m2, m1]));
        await c.Send(new DeleteProductMediaCommand(m1));

        var media = await c.Send(new GetProductMediaQuery(id));
        Assert.Equal([m3, m2], media.Select(m => m.Id));
        Assert.Equal([false, true], media.Select(m => m.IsMain));
    }

    [Fact]
    public async Task Badge_is_created_and_listed_for_admin()
    {
        var c = await api.LoginAsync();

        // Badge commands take no acting user, unlike the category and product commands.
        var id = await c.Send(new CreateWebBadgeCommand(Biz, new WebBadgeInput("NUEVO", "#22C55E", "#FFFFFF", 1)));

        var badge = (await c.Send(new GetAllWebBadgesAdminQuery(Biz))).Single(b => b.Id == id);
        Assert.Equal(("NUEVO", "#22C55E", true), (badge.Name, badge.ColorHex, badge.IsActive));
        // Besides the entity id and action, the audit row must carry the badge name as
        // entity_name.
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 0 AND entity_name = 'NUEVO'")} = 1");
    }

    [Fact]
    public async Task Badge_is_edited()
    {
        var c = await api.LoginAsync();
        var id = await c.Send(new CreateWebBadgeCommand(Biz, new WebBadgeInput("OFERTA", "#000000", "#FFFFFF", 1)));

        await c.Send(new UpdateWebBadgeCommand(id, new WebBadgeInput("REMATE", "#EF4444", "#000000", 2)));

        var badge = (await c.Send(new GetAllWebBadgesAdminQuery(Biz))).Single(b => b.Id == id);
        Assert.Equal(("REMATE", "#EF4444", "#000000", 2), (badge.Name, badge.ColorHex, badge.TextColorHex, badge.SortOrder));
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 1")} = 1");
    }

    [Fact]
    public async Task Badge_is_deactivated()
    {
        var c = await api.LoginAsync();
        var id = await c.Send(new CreateWebBadgeCommand(Biz, new WebBadgeInput("VIEJO", "#000000", "#FFFFFF", 1)));

        // The delete takes only the badge id. Afterwards the badge is absent from the admin list
        // and one audit row with action 2 exists.
        await c.Send(new DeleteWebBadgeCommand(id));

        Assert.DoesNotContain(await c.Send(new GetAllWebBadgesAdminQuery(Biz)), b => b.Id == id);
        Check($"{Count("web_audit_log", $"entity_id = '{id}' AND action = 2")} = 1");
    }
}
