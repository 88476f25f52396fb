/*
 * Drives the stock-request workflow end to end through the mediator client that ApiFactory logs
 * in, after seeding each scenario straight into the database. Setup inserts a new origin and
 * destination branch for each test. CreateAsync sends the create command and reads the request
 * back. FindAsync, StockAsync and BoxAsync query the API again after each state change, and Scalar
 * reads columns that the DTOs do not carry. All tests in the class share one ApiFactory instance,
 * so each test uses its own tag and branches to keep lookups by destination unambiguous.
 */
using Npgsql;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Inventory.GetInventory;
using SisInventarios.Application.UseCases.Requests.AssignRequest;
using SisInventarios.Application.UseCases.Requests.CancelRequest;
using SisInventarios.Application.UseCases.Requests.CreateRequest;
using SisInventarios.Application.UseCases.Requests.GetAllRequests;
using SisInventarios.Application.UseCases.Requests.GetConsolidatedProducts;
using SisInventarios.Application.UseCases.Requests.GetPendingRequestCount;
using SisInventarios.Application.UseCases.Requests.GetPendingVentaRequests;
using SisInventarios.Application.UseCases.Requests.ReceiveRequest;
using SisInventarios.Application.UseCases.Requests.SendRequest;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>Stock requests between branches through /api/mediate: create, list, assign, send, receive, cancel.</summary>
public sealed class RequestsTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    private static readonly Guid Biz = ApiFactory.BusinessId;
    /// <summary>
    /// Passed as the acting user on every command; the assertions expect the display name that the
    /// API reports for this user.
    /// </summary>
    private static readonly Guid Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");
    private static readonly Guid Efectivo = Guid.Parse("55555555-5555-5555-5555-000000000001");

    /// <summary>
    /// Holds the ids that Setup creates. Price is the product_status_price row that both request
    /// lines and inventory point to. Tag is folded into every seeded name so assertions can match
    /// exact strings such as "Prod Lista".
    /// </summary>
    private sealed record Data(Guid Origin, Guid Destination, Guid Product, Guid Price, string Tag);

    // Origin branch with 10 units of one product, destination branch without stock and with 100 in its small box.
    private Data Setup(string tag)
    {
        Guid o = Guid.NewGuid(), d = Guid.NewGuid(), c = Guid.NewGuid(), s = Guid.NewGuid(), p = Guid.NewGuid(), sp = Guid.NewGuid();
        // The price row's 100 and 80 are the figures later asserted as Price and MinimunPrice, and
        // CreateAsync charges 100 per unit to match.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".branch_office ("ID_branch_office","ID_bussines",name,state) VALUES ('{o}','{Biz}','Origen {tag}',true),('{d}','{Biz}','Destino {tag}',true);
            INSERT INTO "Us3r_1nv3ntory".small_box (id_small_box,amont,create_date,"ID_branch_office") VALUES ('{Guid.NewGuid()}',100,now(),'{d}');
            INSERT INTO "Us3r_1nv3ntory".category ("ID_category","ID_bussines",name,state) VALUES ('{c}','{Biz}','Cat {tag}',true);
            INSERT INTO "Us3r_1nv3ntory".product_status ("ID_product_status","ID_bussines",name,state) VALUES ('{s}','{Biz}','Nuevo',true);
            INSERT INTO "Us3r_1nv3ntory".product ("ID_product","ID_category",code,name,state) VALUES ('{p}','{c}','P-{tag}','Prod {tag}',true);
            INSERT INTO "Us3r_1nv3ntory".product_status_price ("ID_product_status_price","ID_product","ID_product_status",price,minimun_price) VALUES ('{sp}','{p}','{s}',100,80);
            INSERT INTO "Us3r_1nv3ntory".branch_office_inventory ("ID_branch_office_inventory","ID_product","ID_branch_office","ID_product_status_price",amount) VALUES ('{Guid.NewGuid()}','{p}','{o}','{sp}',10);
            """);
        return new(o, d, p, sp, tag);
    }

    /// <summary>
    /// The total is amount × 100, the seeded price, so 3 units give 300. A sale request adds
    /// requester details, an advance of 50 paid as one payment of the Efectivo type, and bill
    /// number F-{tag}; a plain request has no customer fields and an advance of 0.
    /// </summary>
    private static async Task<RequestDto> CreateAsync(HttpScopedMediator m, Data x, int amount, bool sale = false)
    {
        await m.Send(sale
            ? new CreateRequestCommand(x.Destination, Admin, true, "Ana " + x.Tag, "5555", "Zona 1", "Urgente", amount * 100m, 50m,
                [new(x.Price, x.Product, amount, 100m)], [new(Efectivo, 50m, 0m, 0)], "F-" + x.Tag)
            : new CreateRequestCommand(x.Destination, Admin, false, null, null, null, null, amount * 100m, 0m, [new(x.Price, x.Product, amount, 100m)]));
        // The command's result is not used; the request is read back from the company list, which
        // works because the destination branch is new to this test.
        return await FindAsync(m, x);
    }

    /// <summary>
    /// Single throws if the destination has zero requests or several, so each destination gets at
    /// most one request.
    /// </summary>
    private static async Task<RequestDto> FindAsync(HttpScopedMediator m, Data x)
        => (await m.Send(new GetAllRequestsQuery(Biz))).Single(r => r.DestinationBranchId == x.Destination);

    /// <summary>
    /// Single fails when the branch's inventory has no row for the product, or more than one.
    /// </summary>
    private static async Task<int> StockAsync(HttpScopedMediator m, Guid branch, Guid product)
        => (await m.Send(new GetInventoryQuery(Biz, branch))).Single(i => i.ProductId == product).TotalAmount;

    /// <summary>
    /// Reads the small box balance from the branch list; the DTO value is nullable, so tests
    /// compare against decimal? values.
    /// </summary>
    private static async Task<decimal?> BoxAsync(HttpScopedMediator m, Guid branch)
        => (await m.Send(new GetAllBranchOfficesQuery(Biz))).Single(b => b.Id == branch).SmallBoxAmount;

    /// <summary>
    /// Opens a separate connection to the fixture's database to read one value; ExecuteScalar
    /// returns the first column of the first row.
    /// </summary>
    private object? Scalar(string sql)
    {
        using var conn = new NpgsqlConnection(api.ConnectionString);
        conn.Open();
        return new NpgsqlCommand(sql, conn).ExecuteScalar();
    }

    [Fact]
    public async Task A_request_with_lines_is_created_pending_and_listed_for_the_company()
    {
        var x = Setup("Lista");
        var m = await api.LoginAsync();

        // Three units at 100 give the asserted total of 300.
        var r = await CreateAsync(m, x, 3);

        // A new request starts as Pendiente with no origin branch; only AssignRequestCommand sets
        // the origin.
        Assert.Equal(("Destino Lista", "Pendiente", false, 300m, "Administrador Sistema", null), (r.DestinationBranch, r.CurrentState, r.IsSale, r.Total, r.UserDeposit, r.OriginBranchId));
        // The detail id is generated by the API, so it is copied from the result; the other fields
        // follow Setup's seeded names and 3 × 100 = 300.
        Assert.Equal(new RequestDetailDto(r.Details[0].Id, x.Price, x.Product, "P-Lista", "Prod Lista", "Nuevo", "Cat Lista", 3, 100m, 300m), Assert.Single(r.Details));
    }

    [Fact]
    public async Task A_sale_request_keeps_the_customer_the_advance_and_its_payments()
    {
        var x = Setup("Venta");
        var m = await api.LoginAsync();

        // Two units give a total of 200, an advance of 50 and a Remaining of 200 − 50 = 150.
        var r = await CreateAsync(m, x, 2, sale: true);

        Assert.Equal(("Ana Venta", "5555", "Zona 1", "Urgente", true, 200m, 50m, 150m), (r.RequesterName, r.Phone, r.Address, r.Observation, r.IsSale, r.Total, r.Advance, r.Remaining));
        // The advance must be stored as a bill, a payment header and a detail of 50 for the
        // Efectivo type, all linked to the request through its ID_enc_bill; the bill number
        // F-Venta comes from CreateAsync.
        Assert.Equal(50m, Scalar($"""
            SELECT d.money FROM "Us3r_1nv3ntory".enc_request r JOIN "Us3r_1nv3ntory".enc_bill b ON b.id_enc_bill = r."ID_enc_bill" AND b.no_bill = 'F-Venta'
            JOIN "Us3r_1nv3ntory".enc_payment_bill p ON p.id_enc_bill = b.id_enc_bill
            JOIN "Us3r_1nv3ntory".detail_payment_bill d ON d.id_enc_payment_bill = p.id_enc_payment_bill AND d."ID_type_payment" = '{Efectivo}'
            WHERE r.id_enc_request = '{r.Id}'
            """));
    }

    [Fact]
    public async Task Consolidated_products_sum_the_stock_of_every_branch()
    {
        var x = Setup("Suma");
        // Adds 4 units at the destination on top of Setup's 10 at the origin, so the consolidated
        // stock must be 10 + 4 = 14.
        api.Exec($"""INSERT INTO "Us3r_1nv3ntory".branch_office_inventory ("ID_branch_office_inventory","ID_product","ID_branch_office","ID_product_status_price",amount) VALUES ('{Guid.NewGuid()}','{x.Product}','{x.Destination}','{x.Price}',4)""");
        var m = await api.LoginAsync();

        // Other tests' products belong to the same company, so the row is picked by product id.
        var p = (await m.Send(new GetConsolidatedProductsQuery(Biz))).Single(p => p.ProductId == x.Product);

        Assert.Equal((x.Price, "P-Suma", "Nuevo", 100m, 80m, 14), (p.ProductStatusPriceId, p.Code, p.StatusName, p.Price, p.MinimunPrice, p.Stock));
    }

    [Fact]
    public async Task Pending_counts_give_the_requests_assigned_to_the_users_branches_and_those_to_assign()
    {
        var x = Setup("Conteo");
        Guid role = Guid.NewGuid(), user = Guid.NewGuid();
        // Creates a second user in a new role, linked only to the origin branch. The INSERT …
        // SELECT copies the admin user's stored password, so this user logs in with the admin's
        // password.
        api.Exec($"""
            INSERT INTO "Us3r_1nv3ntory".role ("ID_role","ID_bussines",name,state) VALUES ('{role}','{Biz}','Bodega',true);
            INSERT INTO "Us3r_1nv3ntory"."user" (id_user,username,password,first_name,last_name,sysadmin,state,id_bussines,id_role)
              SELECT '{user}','bodega',password,'Bo','Dega',false,true,'{Biz}','{role}' FROM "Us3r_1nv3ntory"."user" WHERE username='admin';
            INSERT INTO "Us3r_1nv3ntory".branch_office_user ("ID_branch_office_user","ID_branch_office","ID_user",state) VALUES ('{Guid.NewGuid()}','{x.Origin}','{user}',true);
            """);
        var m = await api.LoginAsync();
        var u = await api.LoginAsync("bodega", "admin123");
        // The counts are taken before any change, because other tests in the class may already
        // have left requests waiting to be assigned.
        var before = await u.Send(new GetPendingRequestCountQuery(Biz));

        var r = await CreateAsync(m, x, 1);
        // Creating a pending request raises ToAssign by one and leaves the other count unchanged.
        Assert.Equal(before with { ToAssign = before.ToAssign + 1 }, await u.Send(new GetPendingRequestCountQuery(Biz)));
        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, null));

        // The origin is the user's only branch and was created in this test. Assigning the request
        // there moves it out of ToAssign, so that count returns to its earlier value and the
        // user's branches now hold exactly 1.
        Assert.Equal(new PendingRequestCountDto(1, before.ToAssign), await u.Send(new GetPendingRequestCountQuery(Biz)));
    }

    [Fact]
    public async Task Assigning_an_origin_compares_its_stock_with_what_is_asked()
    {
        var x = Setup("Comparar");
        var m = await api.LoginAsync();
        var r = await CreateAsync(m, x, 12);

        // Assigning sets the origin, the managing user and the observation, and moves the state to
        // Asignada.
        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, "Desde bodega"));

        r = await FindAsync(m, x);
        Assert.Equal(("Asignada", x.Origin, "Origen Comparar", "Administrador Sistema", "Desde bodega"), (r.CurrentState, r.OriginBranchId, r.OriginBranch, r.UserManager, r.Observation));
        // The comparison has one row per request line for the given branch: 12 asked, 10 at the
        // origin, a difference of 10 − 12 = −2, which IsInsufficient flags.
        var line = Assert.Single(await m.Send(new GetStockComparisonQuery(r.Id, x.Origin)));
        Assert.Equal(new StockComparisonDto("Prod Comparar", "Nuevo", 12, 10, -2), line);
        Assert.True(line.IsInsufficient);
    }

    [Fact]
    public async Task Create_assign_send_receive_moves_the_stock_from_origin_to_destination()
    {
        var x = Setup("Camino");
        var m = await api.LoginAsync();
        var r = await CreateAsync(m, x, 4);
        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, null));

        // Sending takes the 4 units out of the origin at once (10 − 4 = 6) and stores the guide
        // number G-1.
        await m.Send(new SendRequestCommand(r.Id, Admin, "G-1", null));
        Assert.Equal((6, "Enviada", "G-1"), (await StockAsync(m, x.Origin, x.Product), (await FindAsync(m, x)).CurrentState, (await FindAsync(m, x)).Guide));
        // Receiving adds the 4 units to the destination without touching the origin again.
        await m.Send(new ReceiveRequestCommand(r.Id, Admin));

        Assert.Equal((6, 4), (await StockAsync(m, x.Origin, x.Product), await StockAsync(m, x.Destination, x.Product)));
        r = await FindAsync(m, x);
        // UserSend and UserClose both record the admin, who sent and received the request.
        Assert.Equal(("Recibida", "Administrador Sistema", "Administrador Sistema"), (r.CurrentState, r.UserSend, r.UserClose));
    }

    [Fact]
    public async Task Sending_more_than_the_origin_has_is_refused()
    {
        var x = Setup("Falta");
        var m = await api.LoginAsync();
        // 12 units are asked against 10 in stock; creating and assigning still succeed, and only
        // sending checks the stock.
        var r = await CreateAsync(m, x, 12);
        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, null));

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => m.Send(new SendRequestCommand(r.Id, Admin, null, null)));

        Assert.Equal("Stock insuficiente de Prod Falta en la sucursal de origen. Stock actual: 10.", ex.Message);
        // The refused send changes nothing: the origin stock stays 10 and the state stays
        // Asignada.
        Assert.Equal((10, "Asignada"), (await StockAsync(m, x.Origin, x.Product), (await FindAsync(m, x)).CurrentState));
    }

    [Fact]
    public async Task Received_sale_requests_are_pending_for_sale_in_their_branch()
    {
        var x = Setup("PorVender");
        var m = await api.LoginAsync();
        var r = await CreateAsync(m, x, 1, sale: true);
        // A sale request is not pending for sale until it has been received at its destination.
        Assert.Empty(await m.Send(new GetPendingVentaRequestsQuery(x.Destination)));

        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, null));
        await m.Send(new SendRequestCommand(r.Id, Admin, null, null));
        await m.Send(new ReceiveRequestCommand(r.Id, Admin));

        // After it is received, the destination lists exactly this request.
        Assert.Equal(r.Id, Assert.Single(await m.Send(new GetPendingVentaRequestsQuery(x.Destination))).Id);
    }

    [Fact]
    public async Task Cancelling_without_refund_keeps_the_small_box_and_with_refund_returns_the_advance()
    {
        var x = Setup("Cancelar");
        var m = await api.LoginAsync();
        // This sale request carries an advance of 50, and the destination's small box starts at
        // 100.
        var kept = await CreateAsync(m, x, 1, sale: true);

        await m.Send(new CancelRequestCommand(kept.Id, Admin));
        // Cancelling without Refund leaves the box at 100.
        Assert.Equal(("Cancelada", (decimal?)100m), ((await FindAsync(m, x)).CurrentState, await BoxAsync(m, x.Destination)));
        // A second Setup gives a new destination, so FindAsync again finds a single request and
        // the box starts over at 100.
        var y = Setup("Devolver");
        var refunded = await CreateAsync(m, y, 1, sale: true);
        await m.Send(new CancelRequestCommand(refunded.Id, Admin, Refund: true));

        // With Refund, the advance leaves the destination's box: 100 − 50 = 50.
        Assert.Equal(("Cancelada", (decimal?)50m), ((await FindAsync(m, y)).CurrentState, await BoxAsync(m, y.Destination)));
    }

    [Fact]
    public async Task A_sent_request_cannot_be_cancelled()
    {
        var x = Setup("Enviada");
        var m = await api.LoginAsync();
        var r = await CreateAsync(m, x, 1);
        await m.Send(new AssignRequestCommand(r.Id, x.Origin, Admin, null));
        await m.Send(new SendRequestCommand(r.Id, Admin, null, null));

        // Once the request is sent, cancelling is refused even though the third argument, the
        // Refund flag, is true.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => m.Send(new CancelRequestCommand(r.Id, Admin, true)));

        Assert.Equal("Solo se puede cancelar una solicitud que no fue enviada.", ex.Message);
    }
}
