/*
 * Exercises create, list, update and delete for categories, product statuses, products, combos and
 * payment methods through the logged-in mediator client. The tests never read an id from a create
 * command. Instead, a list query filtered by name recovers the new row, and NewCategory and
 * NewStatus wrap that step. Updates are checked to replace child collections such as status
 * prices, combo items and quotas, not merge them. Deletions are checked by the row no longer
 * appearing in its list.
 */
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.CreateCategory;
using SisInventarios.Application.UseCases.Categories.DeleteCategory;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Categories.UpdateCategory;
using SisInventarios.Application.UseCases.Combos.CreateCombo;
using SisInventarios.Application.UseCases.Combos.DeleteCombo;
using SisInventarios.Application.UseCases.Combos.GetAllCombos;
using SisInventarios.Application.UseCases.Combos.GetProductOptions;
using SisInventarios.Application.UseCases.Combos.UpdateCombo;
using SisInventarios.Application.UseCases.PaymentMethods.CreatePaymentMethod;
using SisInventarios.Application.UseCases.PaymentMethods.DeletePaymentMethod;
using SisInventarios.Application.UseCases.PaymentMethods.GetAllPaymentMethods;
using SisInventarios.Application.UseCases.PaymentMethods.UpdatePaymentMethod;
using SisInventarios.Application.UseCases.ProductStatuses.CreateProductStatus;
using SisInventarios.Application.UseCases.ProductStatuses.DeleteProductStatus;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using SisInventarios.Application.UseCases.ProductStatuses.UpdateProductStatus;
using SisInventarios.Application.UseCases.Products.CreateProduct;
using SisInventarios.Application.UseCases.Products.DeleteProduct;
using SisInventarios.Application.UseCases.Products.GetAllProducts;
using SisInventarios.Application.UseCases.Products.UpdateProduct;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>Categories, product statuses, products, combos and payment methods through /api/mediate.</summary>
public sealed class ProductCatalogTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// All commands and queries run against the fixture's business.
    /// </summary>
    private static readonly Guid Biz = ApiFactory.BusinessId;
    /// <summary>
    /// Passed as the creating user of the combo.
    /// </summary>
    private static readonly Guid Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");

    /// <summary>
    /// The new category is found by exact name with Single, so the name must be unique among the
    /// business's listed categories or the helper throws.
    /// </summary>
    private static async Task<CategoryDto> NewCategory(HttpScopedMediator m, string name)
    {
        await m.Send(new CreateCategoryCommand(Biz, name, null));
        return (await m.Send(new GetAllCategoriesQuery(Biz))).Single(c => c.Name == name);
    }

    /// <summary>
    /// Statuses are looked up the same way, which is why the tests give each status its own name,
    /// such as "Usado" and "Usado P".
    /// </summary>
    private static async Task<ProductStatusDto> NewStatus(HttpScopedMediator m, string name)
    {
        await m.Send(new CreateProductStatusCommand(Biz, name));
        return (await m.Send(new GetAllProductStatusesQuery(Biz))).Single(s => s.Name == name);
    }

    [Fact]
    public async Task Categories_are_created_listed_edited_and_deleted()
    {
        var m = await api.LoginAsync();
        var cat = await NewCategory(m, "Bebidas");

        // The update changes name and description together; the record comparison below checks
        // both of them along with the id.
        await m.Send(new UpdateCategoryCommand(cat.Id, Biz, "Bebidas frías", "Con gas"));
        Assert.Contains(new CategoryDto(cat.Id, "Bebidas frías", "Con gas"), await m.Send(new GetAllCategoriesQuery(Biz)));

        // After the delete, the category must be absent from the list, whether its row is removed
        // or only hidden.
        await m.Send(new DeleteCategoryCommand(cat.Id));
        Assert.DoesNotContain(await m.Send(new GetAllCategoriesQuery(Biz)), c => c.Id == cat.Id);
    }

    [Fact]
    public async Task A_duplicate_category_name_is_refused()
    {
        var m = await api.LoginAsync();
        await NewCategory(m, "Lácteos");
        var other = await NewCategory(m, "Quesos");

        // Renaming a second category onto an existing name is refused; only the start of the
        // message is checked.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => m.Send(new UpdateCategoryCommand(other.Id, Biz, "Lácteos", null)));
        Assert.Contains("Ya existe una categoría", ex.Message);
    }

    [Fact]
    public async Task Product_statuses_are_created_listed_edited_and_deleted()
    {
        var m = await api.LoginAsync();
        var s = await NewStatus(m, "Usado");

        // Renaming keeps the id, so the same status is found under its new name.
        await m.Send(new UpdateProductStatusCommand(s.Id, Biz, "Reacondicionado"));
        Assert.Contains(await m.Send(new GetAllProductStatusesQuery(Biz)), x => x.Id == s.Id && x.Name == "Reacondicionado");

        await m.Send(new DeleteProductStatusCommand(s.Id));
        Assert.DoesNotContain(await m.Send(new GetAllProductStatusesQuery(Biz)), x => x.Id == s.Id);
    }

    [Fact]
    public async Task Products_are_created_and_edited_with_status_prices_and_deactivated()
    {
        var m = await api.LoginAsync();
        var cat = await NewCategory(m, "Celulares");
        var nuevo = await NewStatus(m, "Nuevo");
        var usado = await NewStatus(m, "Usado P");
        var roto = await NewStatus(m, "Roto");

        // Two status prices given as (status, price, minimum): Nuevo at 100/90 and Usado P at
        // 60/50.
        await m.Send(new CreateProductCommand(cat.Id, "C-1", "Moto G", null,
            [new(nuevo.Id, 100m, 90m), new(usado.Id, 60m, 50m)]));
        var p = (await m.Send(new GetAllProductsQuery(Biz))).Single(x => x.Code == "C-1");
        Assert.Equal("Celulares", p.CategoryName);
        Assert.Equal(2, p.Prices.Count);

        // The update sends Nuevo at 120/110 and Roto at 20/10. So Usado P must be dropped, Nuevo
        // replaced and Roto added, leaving two prices rather than three.
        await m.Send(new UpdateProductCommand(p.Id, cat.Id, "C-1", "Moto G5", "Azul",
            [new(nuevo.Id, 120m, 110m), new(roto.Id, 20m, 10m)]));
        p = (await m.Send(new GetAllProductsQuery(Biz))).Single(x => x.Id == p.Id);
        Assert.Equal(("Moto G5", "Azul"), (p.Name, p.Description));
        // The prices are sorted by status name because the order the query returns them in is not
        // asserted.
        Assert.Equal([("Nuevo", 120m, 110m), ("Roto", 20m, 10m)],
            p.Prices.Select(x => (x.ProductStatusName, x.Price, x.MinimunPrice)).OrderBy(x => x.ProductStatusName));

        await m.Send(new DeleteProductCommand(p.Id));
        Assert.DoesNotContain(await m.Send(new GetAllProductsQuery(Biz)), x => x.Id == p.Id);
    }

    [Fact]
    public async Task Combos_are_created_and_edited_with_product_and_category_items_and_deactivated()
    {
        var m = await api.LoginAsync();
        var cat = await NewCategory(m, "Accesorios");
        var st = await NewStatus(m, "Nuevo C");
        // A single status price gives the product a single option row.
        await m.Send(new CreateProductCommand(cat.Id, "A-1", "Funda", null, [new(st.Id, 10m, 8m)]));
        // An option pairs the product with its status, category and price; its Id is what a
        // PRODUCTO combo item points at.
        var opt = Assert.Single(await m.Send(new GetProductOptionsQuery(Biz)), o => o.ProductCode == "A-1");
        Assert.Equal(("Funda", "Nuevo C", "Accesorios", 10m), (opt.ProductName, opt.StatusName, opt.CategoryName, opt.Price));

        var valid = DateTime.Today.AddMonths(1);
        // The items mix a PRODUCTO item (option id, amount 2) and a CATEGORIA item (category id,
        // amount 1).
        await m.Send(new CreateComboCommand(UserId: Admin, BusinessId: Biz, Name: "Combo 1", Price: 50m,
            MinimunPrice: 45m, ValidDate: valid, Items: [new(opt.Id, "PRODUCTO", 2), new(cat.Id, "CATEGORIA", 1)]));
        var combo = (await m.Send(new GetAllCombosQuery(Biz))).Single(c => c.Name == "Combo 1");
        Assert.Equal(valid, combo.ValidDate);
        // A CATEGORIA item has no status, hence the null; ordering by type puts CATEGORIA first.
        Assert.Equal([("CATEGORIA", "Accesorios", (string?)null, 1), ("PRODUCTO", "Funda", "Nuevo C", 2)],
            combo.Items.Select(i => (i.ItemType, i.Name, i.StatusName, i.Amount)).OrderBy(i => i.ItemType));

        // The update's single item replaces both earlier items.
        await m.Send(new UpdateComboCommand(ComboId: combo.Id, BusinessId: Biz, Name: "Combo 2", Price: 40m,
            MinimunPrice: 35m, ValidDate: valid, Items: [new(opt.Id, "PRODUCTO", 3)]));
        combo = (await m.Send(new GetAllCombosQuery(Biz))).Single(c => c.Id == combo.Id);
        Assert.Equal(("Combo 2", 40m, 35m), (combo.Name, combo.Price, combo.MinimunPrice));
        Assert.Equal(3, Assert.Single(combo.Items).Amount);

        await m.Send(new DeleteComboCommand(combo.Id));
        Assert.DoesNotContain(await m.Send(new GetAllCombosQuery(Biz)), c => c.Id == combo.Id);
    }

    [Fact]
    public async Task Payment_methods_are_created_and_edited_with_quotas_and_deleted()
    {
        var m = await api.LoginAsync();
        // Quotas are (amount, interest) pairs: 3 with 0 and 6 with 10.
        await m.Send(new CreatePaymentMethodCommand(Biz, "Crédito", null, true, false, [new(3, 0), new(6, 10)]));
        var pm = (await m.Send(new GetAllPaymentMethodsQuery(Biz))).Single(x => x.Name == "Crédito");
        Assert.Equal([(3, 0), (6, 10)], pm.Quotas.Select(q => (q.Amount, q.Interest)));

        // The update's single quota, 12 with 20, replaces both earlier ones.
        await m.Send(new UpdatePaymentMethodCommand(pm.Id, Biz, "Crédito Visa", "Visa", true, false, [new(12, 20)]));
        pm = (await m.Send(new GetAllPaymentMethodsQuery(Biz))).Single(x => x.Id == pm.Id);
        Assert.Equal(("Crédito Visa", "Visa"), (pm.Name, pm.Description));
        Assert.Equal([(12, 20)], pm.Quotas.Select(q => (q.Amount, q.Interest)));

        await m.Send(new DeletePaymentMethodCommand(pm.Id));
        Assert.DoesNotContain(await m.Send(new GetAllPaymentMethodsQuery(Biz)), x => x.Id == pm.Id);
    }
}
