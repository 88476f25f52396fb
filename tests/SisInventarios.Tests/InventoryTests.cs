/*
 * Drives inventory use cases through the mediator client that the fixture's LoginAsync returns.
 * Branches, products, statuses, price rows and stock are first written straight into the database
 * with api.Exec. Data builds each test's rows with fresh GUIDs and with names taken from a branch
 * label, so tests that share the fixture see distinct products. Item then reads one branch's
 * inventory and picks a single product from it. The tests check grouping by status, the
 * before/amount/after figures of entries, adjustments and exits, the refusal of an oversized exit,
 * report totals, and branch limits for a user who is not an admin.
 */
using SisInventarios.Application.UseCases.Inventory.ExecuteStockOperation;
using SisInventarios.Application.UseCases.Inventory.GetInventory;
using SisInventarios.Application.UseCases.Inventory.GetMovementHistory;
using SisInventarios.Application.UseCases.Reports.InventoryReport;
using SisInventarios.Application.DTOs;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>Stock of a branch, stock operations, movement history and the inventory report through /api/mediate.</summary>
public sealed class InventoryTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Every seeded row and every query in this class is scoped to the fixture's business id.
    /// </summary>
    private static readonly Guid Biz = ApiFactory.BusinessId;
    /// <summary>
    /// Passed as the operating user of stock commands; the history test expects that user's rows to
    /// show the name "Administrador Sistema".
    /// </summary>
    private static readonly Guid Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");

    // A branch, a product and a status; with stock, also the product's price row in the status and that stock at the branch.
    private (Guid Branch, Guid Product, Guid Status) Data(string branch, int? stock = null)
    {
        // Fresh GUIDs on each call keep rows from different tests apart; sp is used only when
        // stock is given.
        Guid b = Guid.NewGuid(), c = Guid.NewGuid(), s = Guid.NewGuid(), p = Guid.NewGuid(), sp = Guid.NewGuid();
        // The category, product code and product name all embed the branch label, so each label
        // must be unique for later lookups by code or name. When stock is given, a price row
        // (price 100, minimum 80) ties the product to the status, and the inventory row points at
        // that price row.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".branch_office ("ID_branch_office","ID_bussines",name,state) VALUES ('{b}','{Biz}','{branch}',true);
            INSERT INTO "Us3r_1nv3ntory".category ("ID_category","ID_bussines",name,state) VALUES ('{c}','{Biz}','Cat {branch}',true);
            INSERT INTO "Us3r_1nv3ntory".product_status ("ID_product_status","ID_bussines",name,state) VALUES ('{s}','{Biz}','Nuevo',true);
            INSERT INTO "Us3r_1nv3ntory".product ("ID_product","ID_category",code,name,description,state) VALUES ('{p}','{c}','P-{branch}','Prod {branch}','Desc',true);
            """ + (stock is null ? "" : $"""
            INSERT INTO "Us3r_1nv3ntory".product_status_price ("ID_product_status_price","ID_product","ID_product_status",price,minimun_price) VALUES ('{sp}','{p}','{s}',100,80);
            INSERT INTO "Us3r_1nv3ntory".branch_office_inventory ("ID_branch_office_inventory","ID_product","ID_branch_office","ID_product_status_price",amount) VALUES ('{Guid.NewGuid()}','{p}','{b}','{sp}',{stock});
            """));
        return (b, p, s);
    }

    /// <summary>
    /// Single throws when the product is missing from the branch inventory or is listed twice, so
    /// this helper also checks that stock is grouped into one row per product.
    /// </summary>
    private static async Task<InventoryProductDto> Item(HttpScopedMediator m, Guid branch, Guid product)
        => (await m.Send(new GetInventoryQuery(Biz, branch))).Single(i => i.ProductId == product);

    [Fact]
    public async Task Stock_of_a_branch_is_grouped_by_product_and_status()
    {
        // Seeds 5 units under the "Nuevo" status at price 100.
        var (branch, product, status) = Data("Centro", 5);
        var other = Guid.NewGuid();
        // Adds a second status with a price row at 60 but no inventory row; it must still appear
        // in the details with an amount of 0, while TotalAmount stays 5.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".product_status ("ID_product_status","ID_bussines",name,state) VALUES ('{other}','{Biz}','Usado',true);
            INSERT INTO "Us3r_1nv3ntory".product_status_price ("ID_product_status_price","ID_product","ID_product_status",price,minimun_price) VALUES ('{Guid.NewGuid()}','{product}','{other}',60,50);
            """);
        var m = await api.LoginAsync();

        var item = await Item(m, branch, product);

        Assert.Equal((product, "Centro", 5), (item.ProductId, item.BranchOfficeName, item.TotalAmount));
        // The expected sequence fixes the order of the status details as well as their values.
        Assert.Equal([(status, "Nuevo", 100m, 5), (other, "Usado", 60m, 0)],
            item.StatusDetails.Select(d => (d.ProductStatusId, d.StatusName, d.Price, d.Amount)));
    }

    [Fact]
    public async Task Entry_adjustment_and_exit_change_the_stock_and_are_recorded_in_the_history()
    {
        // No stock argument is given, so the product starts without an inventory row at this
        // branch.
        var (branch, product, status) = Data("Norte");
        var m = await api.LoginAsync();

        // Traced: an entry of 10 takes stock from 0 to 10, an adjustment of 7 sets it to 7 rather
        // than adding, and an exit of 3 leaves 4.
        foreach (var (op, qty) in new[] { ("Entradas", 10), ("Ajustes", 7), ("Salidas", 3) })
            await m.Send(new ExecuteStockOperationCommand(branch, product, status, op, qty, Admin));

        Assert.Equal(4, (await Item(m, branch, product)).TotalAmount);
        var history = await m.Send(new GetMovementHistoryQuery(Biz, branch));
        // Reverse puts the history in execution order, so the query is expected to return the
        // newest row first; each tuple is (type, before, amount, after).
        Assert.Equal([("Entradas", 0, 10, 10), ("Ajustes", 10, 7, 7), ("Salidas", 7, 3, 4)],
            history.Reverse().Select(h => (h.MovementType, h.Before, h.Amount, h.After)));
        Assert.All(history, h => Assert.Equal(("Administrador Sistema", "Nuevo", "P-Norte"), (h.OperatorName, h.StatusName, h.ProductCode)));
    }

    [Fact]
    public async Task An_exit_larger_than_the_stock_is_refused()
    {
        // Stock of 2 against a requested exit of 5.
        var (branch, product, status) = Data("Sur", 2);
        var m = await api.LoginAsync();

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            m.Send(new ExecuteStockOperationCommand(branch, product, status, "Salidas", 5, Admin)));

        // The message carries both the requested quantity and the current stock.
        Assert.Equal("No se puede retirar 5 unidades. Stock actual: 2.", ex.Message);
        // A refused exit must leave the stock untouched.
        Assert.Equal(2, (await Item(m, branch, product)).TotalAmount);
    }

    [Fact]
    public async Task Inventory_report_covers_every_branch()
    {
        Data("Este", 3);
        Data("Oeste", 4);
        var m = await api.LoginAsync();

        // Null filters ask for every branch the logged-in admin may see.
        var report = await m.Send(new GetInventoryReportQuery(Biz, null, null, null));

        // Compares a whole line: branch, code, name, description, the seeded price, status,
        // category and quantity.
        Assert.Contains(new("Este", "P-Este", "Prod Este", "Desc", 100m, "Nuevo", "Cat Este", 3), report.Lines);
        Assert.Contains(report.Lines, l => l.BranchName == "Oeste" && l.Quantity == 4);
        // TotalQuantity must equal the sum over every returned line.
        Assert.Equal(report.Lines.Sum(l => l.Quantity), report.TotalQuantity);
    }

    [Fact]
    public async Task A_user_limited_to_a_branch_gets_only_that_branch_and_is_refused_another()
    {
        var (own, _, _) = Data("Propia", 1);
        var (other, _, _) = Data("Ajena", 1);
        Guid role = Guid.NewGuid(), user = Guid.NewGuid();
        // Creates a role with view_sales_branch false and a user whose password column is copied
        // from the admin row. It also links that user to the own branch only.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".role ("ID_role","ID_bussines",name,state,view_sales_branch) VALUES ('{role}','{Biz}','Vendedor',true,false);
            INSERT INTO "Us3r_1nv3ntory"."user" (id_user,username,password,first_name,last_name,sysadmin,state,id_bussines,id_role)
              SELECT '{user}','vendedor',password,'Ven','Dedor',false,true,'{Biz}','{role}' FROM "Us3r_1nv3ntory"."user" WHERE username='admin';
            INSERT INTO "Us3r_1nv3ntory".branch_office_user ("ID_branch_office_user","ID_branch_office","ID_user",state) VALUES ('{Guid.NewGuid()}','{own}','{user}',true);
            """);
        // The admin's password works here because the stored password value was copied from the
        // admin row.
        var m = await api.LoginAsync("vendedor", "admin123");

        // With no branch filter, the report is cut down to the one branch the user is linked to.
        Assert.Equal(["Propia"], (await m.Send(new GetInventoryReportQuery(Biz, null, null, null))).Lines.Select(l => l.BranchName));
        // Asking explicitly for an unlinked branch is refused instead of returning an empty
        // report.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => m.Send(new GetInventoryReportQuery(Biz, other, null, null)));
        Assert.Equal("No tenés acceso a la sucursal indicada.", ex.Message);
    }
}
