/*
 * Drives companies, branch offices, departments and petty cash end to end through a logged-in
 * mediator client, checking each change by reading it back. The helpers create a branch in the
 * seeded business with the seeded admin assigned, then find its petty-cash box through the branch
 * listing. Server-side refusals, from a business rule or a validator, reach the test as
 * InvalidOperationException carrying the server's message.
 */
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.Application.UseCases.BranchOffices.AddSmallBoxMovement;
using SisInventarios.Application.UseCases.BranchOffices.AdjustSmallBoxBalance;
using SisInventarios.Application.UseCases.BranchOffices.CreateBranchOffice;
using SisInventarios.Application.UseCases.BranchOffices.DeleteBranchOffice;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.BranchOffices.GetAssignedUserIds;
using SisInventarios.Application.UseCases.BranchOffices.GetSmallBoxHistory;
using SisInventarios.Application.UseCases.BranchOffices.GetTypeSmallBoxes;
using SisInventarios.Application.UseCases.BranchOffices.GetUsersByBusiness;
using SisInventarios.Application.UseCases.BranchOffices.UpdateBranchOffice;
using SisInventarios.Application.UseCases.Companies.CreateBusiness;
using SisInventarios.Application.UseCases.Companies.DeleteBusiness;
using SisInventarios.Application.UseCases.Companies.GetAllBusinesses;
using SisInventarios.Application.UseCases.Companies.GetBusinessById;
using SisInventarios.Application.UseCases.Companies.UpdateBusiness;
using SisInventarios.Application.UseCases.Departments.GetDepartments;
using SisInventarios.Application.UseCases.Users.CreateUser;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

/// <summary>Companies, branch offices, departments and petty cash through /api/mediate.</summary>
public sealed class BranchOfficeTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    /// <summary>
    /// Seeded admin user; one test asserts it belongs to the seeded business.
    /// </summary>
    private static readonly Guid Admin = Guid.Parse("22222222-2222-2222-2222-222222222222");
    /// <summary>
    /// Ids of the income and expense movement types, which add to or subtract from the box balance.
    /// </summary>
    private static readonly Guid Ingreso = Guid.Parse("44444444-4444-4444-4444-000000000001");
    private static readonly Guid Egreso = Guid.Parse("44444444-4444-4444-4444-000000000002");

    /// <summary>
    /// Only the name, department and opening balance vary; the remaining arguments are fixed filler
    /// values, with Admin as the sole assigned user.
    /// </summary>
    private static async Task<Guid> NewBranchAsync(HttpScopedMediator c, string name, decimal initial, Guid? department = null)
        => await c.Send(new CreateBranchOfficeCommand(ApiFactory.BusinessId, name, "Calle 1", null, department,
            "8-17", "14.6", "-90.5", "5555", [Admin], initial));

    /// <summary>
    /// Single throws if the branch is missing from the listing, and Value throws if it has no box.
    /// </summary>
    private static async Task<Guid> BoxOfAsync(HttpScopedMediator c, Guid branchId)
        => (await c.Send(new GetAllBranchOfficesQuery(ApiFactory.BusinessId))).Single(b => b.Id == branchId).SmallBoxId!.Value;

    [Fact]
    public async Task Company_is_created_listed_read_edited_and_deactivated_with_its_users_and_branches()
    {
        var c = await api.LoginAsync();
        // The two arrays are the logo and banner bytes, read back later as comma-joined lists.
        var id = await c.Send(new CreateBusinessCommand("Empresa Nueva", "Zona 1", [1, 2], [3]));
        Assert.Contains(await c.Send(new GetAllBusinessesQuery()), b => b.Id == id && b.Name == "Empresa Nueva");

        await c.Send(new UpdateBusinessCommand(id, "Empresa Editada", null, [9], [8, 7]));
        var read = await c.Send(new GetBusinessByIdQuery(id));
        // The update replaces every field, so the null address clears it and the logo becomes 9
        // and the banner 8,7.
        Assert.Equal(("Empresa Editada", null, "9|8,7"), (read!.Name, read.Address, $"{string.Join(",", read.LogoData!)}|{string.Join(",", read.BannerData!)}"));

        var branch = await c.Send(new CreateBranchOfficeCommand(id, "Sucursal Editada", null, null, null, null, null, null, null, [], 0m));
        // The user is assigned to the new branch, and the login right after proves it works before
        // deactivation.
        await c.Send(new CreateUserCommand(id, null, "editada", "clave3", "E", "D", "e@x.com", null, null, [branch]));
        await api.LoginAsync("editada", "clave3");

        // Deactivation reaches dependants: the company leaves the list, its user can no longer log
        // in, and its branch vanishes even from the listing with no business filter.
        await c.Send(new DeleteBusinessCommand(id));
        Assert.DoesNotContain(await c.Send(new GetAllBusinessesQuery()), b => b.Id == id);
        Assert.Null(await api.Client().Send(new AuthenticateUserQuery("editada", "clave3")));
        Assert.DoesNotContain(await c.Send(new GetAllBranchOfficesQuery(null)), b => b.Id == branch);
    }

    [Fact]
    public async Task Branch_is_created_with_users_and_petty_cash_edited_and_deactivated()
    {
        var c = await api.LoginAsync();
        var department = (await c.Send(new GetDepartmentsQuery())).First(d => d.Name == "Guatemala").Id;
        Assert.Contains(await c.Send(new GetUsersByBusinessQuery(ApiFactory.BusinessId)), u => u.Id == Admin);
        var id = await NewBranchAsync(c, "Sucursal Centro", 50m, department);

        var b = (await c.Send(new GetAllBranchOfficesQuery(null))).Single(x => x.Id == id);
        // One assigned user is Admin, and 50 is the opening balance passed to the helper.
        Assert.Equal(("Empresa Demo", 1, 50m, department), (b.BusinessName, b.AssignedUserCount, b.SmallBoxAmount, b.DepartmentId));
        Assert.Equal([Admin], await c.Send(new GetAssignedUserIdsQuery(id)));

        // The empty user list unassigns everyone, so the count falls to 0 and the id list is
        // empty.
        await c.Send(new UpdateBranchOfficeCommand(id, "Sucursal Norte", null, "2222", null, null, null, null, null, []));
        b = (await c.Send(new GetAllBranchOfficesQuery(ApiFactory.BusinessId))).Single(x => x.Id == id);
        Assert.Equal(("Sucursal Norte", "2222", 0), (b.Name, b.Phone, b.AssignedUserCount));
        Assert.Empty(await c.Send(new GetAssignedUserIdsQuery(id)));

        await c.Send(new DeleteBranchOfficeCommand(id));
        Assert.DoesNotContain(await c.Send(new GetAllBranchOfficesQuery(ApiFactory.BusinessId)), x => x.Id == id);
    }

    [Fact]
    public async Task Petty_cash_moves_by_the_type_sign_and_adjusts_to_a_new_amount()
    {
        var c = await api.LoginAsync();
        var branch = await NewBranchAsync(c, "Sucursal Caja", 100m);
        var box = await BoxOfAsync(c, branch);
        // Equal compares order, so the query must return Egreso before Ingreso; the adjustment
        // type seen in the history is not among these types.
        Assert.Equal(["Egreso", "Ingreso"], (await c.Send(new GetTypeSmallBoxesQuery())).Select(t => t.Description));

        await c.Send(new AddSmallBoxMovementCommand(box, Ingreso, 20m, "venta", Admin));
        await c.Send(new AddSmallBoxMovementCommand(box, Egreso, 30m, null, Admin));
        // Amounts are positive and the type gives the sign: 100 + 20 − 30 = 90.
        Assert.Equal(90m, (await c.Send(new GetAllBranchOfficesQuery(ApiFactory.BusinessId))).Single(b => b.Id == branch).SmallBoxAmount);

        // An adjustment sets the balance outright, so 200 replaces 90 rather than adding to it.
        await c.Send(new AdjustSmallBoxBalanceCommand(box, 200m, Admin));
        Assert.Equal(200m, (await c.Send(new GetAllBranchOfficesQuery(ApiFactory.BusinessId))).Single(b => b.Id == branch).SmallBoxAmount);
        var history = await c.Send(new GetSmallBoxHistoryQuery(box));
        // History order isn't asserted, so entries are sorted; the adjustment shows sign = with
        // the new amount, and :0 drops the decimals.
        Assert.Equal(["Ajuste:=:200", "Egreso:-:30", "Ingreso:+:20"],
            history.Select(h => $"{h.TypeDescription}:{h.TypeSign}:{h.Amount:0}").OrderBy(s => s));
    }

    [Fact]
    public async Task Expense_larger_than_the_balance_is_refused()
    {
        var c = await api.LoginAsync();
        var box = await BoxOfAsync(c, await NewBranchAsync(c, "Sucursal Chica", 10m));

        // 11 exceeds the balance of 10, so the expense is refused.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => c.Send(new AddSmallBoxMovementCommand(box, Egreso, 11m, null, Admin)));
        Assert.Equal("No se puede retirar más del monto disponible en caja.", ex.Message);
    }

    [Fact]
    public async Task Branch_without_name_is_refused_by_its_validator()
    {
        var c = await api.LoginAsync();
        // An empty name fails the create command's validator before any branch is stored.
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => NewBranchAsync(c, "", 0m));
        Assert.Equal("El nombre de la sucursal es obligatorio.", ex.Message);
    }
}
