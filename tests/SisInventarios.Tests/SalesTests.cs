/*
 * Checks branch sales through the logged-in mediator client: which products can be sold, sales
 * with discounts, card quotas, a product change and a repair line, selling a received sale
 * request, today's sales, cancelling a sale, and the daily report. Branch and Product write a new
 * branch and priced stock straight into the database for each test. Sale fills the fixed bill
 * fields that the report test later asserts. Stock reads results back through the API, and Scalar
 * reads them from the tables. Each test uses its own branch, so the per-branch queries return only
 * that test's data.
 */
using Npgsql;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Inventory.GetMovementHistory;
using SisInventarios.Application.UseCases.Reports.DailyReport;
using SisInventarios.Application.UseCases.Requests.CreateRequest;
using SisInventarios.Application.UseCases.Requests.GetPendingVentaRequests;
using SisInventarios.Application.UseCases.Sales.CancelSale;
using SisInventarios.Application.UseCases.Sales.GetAllBranchProducts;
using SisInventarios.Application.UseCases.Sales.GetAvailableProducts;
using SisInventarios.Application.UseCases.Sales.GetRepairProductId;
using SisInventarios.Application.UseCases.Sales.GetTodaySales;
using SisInventarios.Application.UseCases.Sales.RegisterSale;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>Sellable products, sales (with change, repair, from a sale request), today's sales, cancel and the daily report.</summary>
public sealed class SalesTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    private static readonly Guid Biz = ApiFactory.BusinessId;
    private static readonly Guid Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");
    /// <summary>
    /// The report tests show these seeded payment types by name as Efectivo and Tarjeta.
    /// </summary>
    private static readonly Guid Cash = Guid.Parse("55555555-5555-5555-5555-000000000001");
    private static readonly Guid Card = Guid.Parse("55555555-5555-5555-5555-000000000002");
    /// <summary>
    /// GetRepairProductIdQuery must return this id; Product reuses it to price and stock the repair
    /// product without inserting a new product row.
    /// </summary>
    private static readonly Guid Repair = Guid.Parse("77777777-7777-7777-7777-000000000002");

    /// <summary>
    /// Inserts an active branch of the shared business and returns its id; the daily report shows
    /// this name as BranchName.
    /// </summary>
    private Guid Branch(string name)
    {
        var b = Guid.NewGuid();
        api.Exec($"""INSERT INTO "Us3r_1nv3ntory".branch_office ("ID_branch_office","ID_bussines",name,state) VALUES ('{b}','{Biz}','{name}',true);""");
        return b;
    }

    // A product (category "Cat {code}", status "Nuevo", price 100, minimum 80) with that stock at the branch.
    private (Guid Product, Guid Price) Product(Guid branch, string code, int stock, Guid? product = null)
    {
        Guid c = Guid.NewGuid(), s = Guid.NewGuid(), p = product ?? Guid.NewGuid(), sp = Guid.NewGuid();
        // When an existing product id is passed, the category and product rows are skipped and
        // only a new status, price row and inventory row are added, so the product's code, name
        // and category come from its existing row.
        api.Exec((product is null ? $"""
            INSERT INTO "Us3r_1nv3ntory".category ("ID_category","ID_bussines",name,state) VALUES ('{c}','{Biz}','Cat {code}',true);
            INSERT INTO "Us3r_1nv3ntory".product ("ID_product","ID_category",code,name,state) VALUES ('{p}','{c}','{code}','Prod {code}',true);
            """ : "") + $"""
            INSERT INTO "Us3r_1nv3ntory".product_status ("ID_product_status","ID_bussines",name,state) VALUES ('{s}','{Biz}','Nuevo',true);
            INSERT INTO "Us3r_1nv3ntory".product_status_price ("ID_product_status_price","ID_product","ID_product_status",price,minimun_price) VALUES ('{sp}','{p}','{s}',100,80);
            INSERT INTO "Us3r_1nv3ntory".branch_office_inventory ("ID_branch_office_inventory","ID_product","ID_branch_office","ID_product_status_price",amount) VALUES ('{Guid.NewGuid()}','{p}','{branch}','{sp}',{stock});
            """);
        return (p, sp);
    }

    /// <summary>
    /// Opens its own connection to the fixture's database and returns the first column of the first
    /// row.
    /// </summary>
    private object? Scalar(string sql)
    {
        using var conn = new NpgsqlConnection(api.ConnectionString);
        conn.Open();
        return new NpgsqlCommand(sql, conn).ExecuteScalar();
    }

    /// <summary>
    /// Fills in the customer, bill number F-1, guide G-1 and observation that the report test
    /// expects. The command always carries a change value and a repair value; callers set them only
    /// in the change, repair and cancel tests.
    /// </summary>
    private static RegisterSaleCommand Sale(Guid branch, decimal total, SaleLineInput[] lines, SalePaymentInput[] payments,
        SaleChangeInput? change = null, SaleRepairInput? repair = null, Guid? request = null)
        => new(branch, Admin, "Ana", "5550", "F-1", "G-1", "Sin bolsa", total, lines, payments,
            change ?? new(Guid.Empty, Guid.Empty, Guid.Empty, 0), repair ?? new(Guid.Empty, "", 0), request);

    /// <summary>
    /// Stock is looked up by price row in the list that also holds products with zero stock, so
    /// sold-out rows can still be checked.
    /// </summary>
    private static async Task<int> Stock(HttpScopedMediator m, Guid branch, Guid price)
        => (await m.Send(new GetAllBranchProductsQuery(branch))).Single(p => p.ProductStatusPriceId == price).Stock;

    [Fact]
    public async Task Sellable_products_have_stock_and_all_branch_products_include_the_rest()
    {
        var branch = Branch("Listado");
        var (product, price) = Product(branch, "L-1", 4);
        var (_, empty) = Product(branch, "L-2", 0);
        var m = await api.LoginAsync();

        // Only L-1 is sellable, because L-2 has 0 stock.
        var available = Assert.Single(await m.Send(new GetAvailableProductsQuery(branch)));
        Assert.Equal((price, product, "L-1", "Prod L-1", "Cat L-1", "Nuevo", 100m, 80m, 4),
            (available.ProductStatusPriceId, available.ProductId, available.Code, available.Name, available.CategoryName, available.StatusName,
             available.Price, available.MinimunPrice, available.Stock));
        // The list of all branch products keeps both price rows, and the assertion expects them in
        // insertion order, L-1 then L-2.
        Assert.Equal([price, empty], (await m.Send(new GetAllBranchProductsQuery(branch))).Select(p => p.ProductStatusPriceId));
    }

    /// <summary>
    /// The returned id must be the seeded Repair id.
    /// </summary>
    [Fact]
    public async Task The_repair_product_is_the_one_coded_REPARACION()
        => Assert.Equal(Repair, await (await api.LoginAsync()).Send(new GetRepairProductIdQuery()));

    [Fact]
    public async Task A_sale_stores_lines_and_payments_with_quotas_and_takes_the_stock_with_a_movement()
    {
        var branch = Branch("Venta");
        var (product, price) = Product(branch, "V-1", 5);
        var m = await api.LoginAsync();

        // Two units with a list price of 100 are sold at 90; the payments, 80 in cash plus 100 by
        // card, make up the 180 total, and the card payment carries 10 percent and 3 quotas.
        await m.Send(Sale(branch, 180, [new(price, product, 2, 90, 100)], [new(Cash, 80, 0, 0), new(Card, 100, 10, 3)]));

        Assert.Equal(3, await Stock(m, branch, price));
        // A single Salidas movement records 5 before, 2 out and 3 after.
        var move = Assert.Single(await m.Send(new GetMovementHistoryQuery(Biz, branch)));
        Assert.Equal(("Salidas", 5, 2, 3), (move.MovementType, move.Before, move.Amount, move.After));
        // The stored line agrees with amount 2, unit price 90, discount 2 × (100 − 90) = 20 and
        // subtotal 2 × 90 = 180.
        Assert.Equal("2|90.00|20.00|180.00", Scalar($"""
            SELECT d.amount || '|' || d.price_unit || '|' || d.discount || '|' || d.sub_total FROM "Us3r_1nv3ntory".detail_bill d
            JOIN "Us3r_1nv3ntory".enc_bill b ON b.id_enc_bill = d.id_enc_bill WHERE b."ID_branch_office" = '{branch}'
            """));
        // The card detail stores percentage 10, 3 quotas and money 100, from a payment input given
        // in the order money, percentage, quotas.
        Assert.Equal("10.00|3|100.00", Scalar($"""
            SELECT percentage || '|' || amount_quota || '|' || money FROM "Us3r_1nv3ntory".detail_payment_bill WHERE "ID_type_payment" = '{Card}'
            AND id_enc_payment_bill IN (SELECT id_enc_payment_bill FROM "Us3r_1nv3ntory".enc_payment_bill WHERE "ID_branch_office" = '{branch}')
            """));
    }

    [Fact]
    public async Task A_change_returns_the_old_product_and_a_repair_is_billed_without_stock_both_leaving_the_report_when_cancelled()
    {
        var branch = Branch("Cambio");
        var (oldProduct, oldPrice) = Product(branch, "C-1", 0);
        var (newProduct, newPrice) = Product(branch, "C-2", 3);
        // C-1 starts empty and C-2 starts with 3, while the repair product gets a price row at
        // this branch with 0 stock.
        var (_, repairPrice) = Product(branch, "REP", 0, Repair);
        var m = await api.LoginAsync();

        // The total of 70 is the new product at 20 plus the repair at 50, paid in cash. The change
        // record takes C-1's price row back in exchange for C-2 with 20 recorded, and the repair
        // record describes Pantalla at 50.
        await m.Send(Sale(branch, 70, [new(newPrice, newProduct, 1, 20, 100), new(repairPrice, Repair, 1, 50, 50)], [new(Cash, 70, 0, 0)],
            new(oldPrice, newPrice, newProduct, 20), new(repairPrice, "Pantalla", 50)));

        // The change returns one unit to C-1 (0 → 1), the sale takes one C-2 (3 → 2), and the
        // repair line leaves its stock at 0.
        Assert.Equal((1, 2, 0), (await Stock(m, branch, oldPrice), await Stock(m, branch, newPrice), await Stock(m, branch, repairPrice)));
        var report = await m.Send(new GetDailyReportQuery(Biz, branch, DateTime.Today, DateTime.Today));
        // The report shows the change as the old and new names joined by an arrow, then the repair
        // with its description, in that order.
        Assert.Equal([("Cambio", "Prod C-1 → Prod C-2", 20m), ("Reparación", "Pantalla", 50m)],
            report.Observations.Select(o => (o.Type, o.Description, o.Amount)));
        // Both observations belong to the branch's only bill of the day.
        Assert.All(report.Observations, o => Assert.Equal(report.Bills[0].BillId, o.BillId));

        await m.Send(new CancelSaleCommand(report.Bills[0].BillId, Admin));
        // Cancelling the bill removes its observations from the report.
        Assert.Empty((await m.Send(new GetDailyReportQuery(Biz, branch, DateTime.Today, DateTime.Today))).Observations);
    }

    [Fact]
    public async Task A_sale_from_a_sale_request_collects_what_remains_of_its_advance_and_closes_the_request()
    {
        var branch = Branch("Solicitud");
        var (product, price) = Product(branch, "S-1", 1);
        var m = await api.LoginAsync();
        // Creates a sale request to this branch with a total of 90 and an advance of 20 paid in
        // cash.
        await m.Send(new CreateRequestCommand(branch, Admin, true, "Ana", null, null, null, 90, 20, [new(price, product, 1, 90)],
            [new(Cash, 20, 0, 0)], "F-0"));
        // Setting the state directly skips assign, send and receive; only received sale requests
        // are pending for sale.
        api.Exec($"""UPDATE "Us3r_1nv3ntory".enc_request SET current_state = 'Recibida' WHERE "ID_branch_office_deposit" = '{branch}';""");

        // What the sale screen bills for the request: its lines, and payments for what remains of the advance.
        var request = Assert.Single(await m.Send(new GetPendingVentaRequestsQuery(branch)));
        // Bills only the remainder, 90 − 20 = 70, in cash, and links the sale to the request.
        await m.Send(Sale(branch, request.Remaining, [new(price, product, 1, 90, 100)], [new(Cash, request.Remaining, 0, 0)], request: request.Id));

        var bill = (await m.Send(new GetTodaySalesQuery(branch)))[0].BillId;
        // The request must end as Cerrada, with the new bill id, the closing admin and a close
        // date.
        Assert.Equal($"Cerrada|{bill}|{Admin}|true", Scalar($"""
            SELECT current_state || '|' || "ID_enc_bill" || '|' || "ID_user_close" || '|' || (close_date IS NOT NULL)
            FROM "Us3r_1nv3ntory".enc_request WHERE id_enc_request = '{request.Id}'
            """));
        // The report counts 90, the request's full total, not the 70 collected in this sale.
        Assert.Equal(90m, (await m.Send(new GetDailyReportQuery(Biz, branch, DateTime.Today, DateTime.Today))).TotalSales);
    }

    [Fact]
    public async Task Todays_sales_of_a_branch_list_the_bill_and_its_payment_methods()
    {
        var branch = Branch("Hoy");
        var (product, price) = Product(branch, "H-1", 2);
        var m = await api.LoginAsync();

        // One unit at 100, paid as 40 in cash and 60 by card.
        await m.Send(Sale(branch, 100, [new(price, product, 1, 100, 100)], [new(Cash, 40, 0, 0), new(Card, 60, 0, 0)]));

        var sale = Assert.Single(await m.Send(new GetTodaySalesQuery(branch)));
        // PaymentMethods joins the payment type names with a comma and a space.
        Assert.Equal(("F-1", "Ana", 100m, "Efectivo, Tarjeta", DateTime.Today), (sale.BillNumber, sale.CustomerName, sale.Total, sale.PaymentMethods, sale.CreateDate.Date));
    }

    [Fact]
    public async Task Cancelling_a_sale_removes_the_bill_returns_the_stock_and_takes_back_a_returned_product()
    {
        var branch = Branch("Anular");
        var (product, price) = Product(branch, "A-1", 3);
        var (returned, returnedPrice) = Product(branch, "A-2", 10);
        var m = await api.LoginAsync();
        // Sells 2 of A-1 (3 → 1) and takes back one A-2 through the change record (10 → 11).
        await m.Send(Sale(branch, 200, [new(price, product, 2, 100, 100)], [new(Cash, 200, 0, 0)], new(returnedPrice, price, product, 0)));
        Assert.Equal(11, await Stock(m, branch, returnedPrice));

        // Cancels the only bill listed for today.
        await m.Send(new CancelSaleCommand((await m.Send(new GetTodaySalesQuery(branch)))[0].BillId, Admin));

        Assert.Empty(await m.Send(new GetTodaySalesQuery(branch)));
        // Cancelling brings A-1 back to 3 and removes the returned unit from A-2, which goes back
        // to 10.
        Assert.Equal((3, 10), (await Stock(m, branch, price), await Stock(m, branch, returnedPrice)));
        var moves = (await m.Send(new GetMovementHistoryQuery(Biz, branch))).Select(h => (h.MovementType, h.Before, h.Amount, h.After));
        // Each reversal is logged as a movement: Entradas 1 + 2 = 3 for A-1 and Salidas 11 − 1 =
        // 10 for A-2.
        Assert.Contains(("Entradas", 1, 2, 3), moves);
        Assert.Contains(("Salidas", 11, 1, 10), moves);
    }

    [Fact]
    public async Task The_daily_report_sums_sales_payments_bills_and_categories_of_the_branch()
    {
        var branch = Branch("Reporte");
        var (product, price) = Product(branch, "R-1", 5);
        var m = await api.LoginAsync();
        // Two sales: 2 × 90 = 180 in cash and 1 × 100 = 100 by card, 280 in all.
        await m.Send(Sale(branch, 180, [new(price, product, 2, 90, 100)], [new(Cash, 180, 0, 0)]));
        await m.Send(Sale(branch, 100, [new(price, product, 1, 100, 100)], [new(Card, 100, 0, 0)]));

        var r = await m.Send(new GetDailyReportQuery(Biz, branch, DateTime.Today, DateTime.Today));

        Assert.Equal(("Reporte", 280m), (r.BranchName, r.TotalSales));
        // Sales[0] is the first sale; its discount is 2 × (100 − 90) = 20, and its fixed fields
        // come from Sale.
        var line = r.Sales[0];
        Assert.Equal(("Ana", 2, "Prod R-1", "Nuevo", "Cat R-1", 90m, 20m, 180m, "Efectivo", "F-1", "G-1", "Sin bolsa", "Administrador Sistema"),
            (line.CustomerName, line.Quantity, line.Description, line.StatusName, line.CategoryName, line.UnitPrice, line.Discount, line.Total,
             line.PaymentMethods, line.BillNumber, line.GuideNumber, line.Observation, line.SellerName));
        // Payment totals are grouped by method name and sorted here, so the report's own order
        // does not matter.
        Assert.Equal([new("Efectivo", 180m), new("Tarjeta", 100m)], r.Payments.OrderBy(p => p.PaymentMethodName));
        Assert.Equal([180m, 100m], r.Bills.Select(b => b.Total));
        // Both sales share one category, which gives 3 units and 280.
        Assert.Equal([new("Cat R-1", 3, 280m)], r.SalesByCategory);
    }

    [Fact]
    public async Task A_sale_whose_payments_do_not_match_the_total_is_refused()
    {
        var branch = Branch("Rechazo");
        var (product, price) = Product(branch, "X-1", 1);
        var m = await api.LoginAsync();

        // Only 50 is paid against a total of 100.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            m.Send(Sale(branch, 100, [new(price, product, 1, 100, 100)], [new(Cash, 50, 0, 0)])));

        // The message formats both amounts with N2 under the current culture, so the expected text
        // is built the same way.
        Assert.Equal($"La suma de pagos ({50m:N2}) no coincide con el total ({100m:N2}).", ex.Message);
        // The refused sale leaves the stock at 1.
        Assert.Equal(1, await Stock(m, branch, price));
    }
}
