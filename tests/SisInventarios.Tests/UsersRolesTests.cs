/*
 * Exercises screens, their buttons, roles, screen and button assignments and users through the
 * admin's mediator client, then checks what a role's users receive at login. ScreenAsync and
 * RoleAsync create a record and then look its id up again by key or by name. Every test uses its
 * own keys, role names and usernames, because all tests in the class share the fixture and its
 * data, and the lookups with Single would fail on duplicates.
 */
using SisInventarios.Application.UseCases.Auth.AuthenticateUser;
using SisInventarios.Application.UseCases.Auth.LoadUserPermissions;
using SisInventarios.Application.UseCases.Permissions.CreatePermission;
using SisInventarios.Application.UseCases.Permissions.DeletePermission;
using SisInventarios.Application.UseCases.Permissions.GetAllPermissions;
using SisInventarios.Application.UseCases.Permissions.UpdatePermission;
using SisInventarios.Application.UseCases.Roles.AssignButton;
using SisInventarios.Application.UseCases.Roles.AssignScreen;
using SisInventarios.Application.UseCases.Roles.CreateRole;
using SisInventarios.Application.UseCases.Roles.DeleteRole;
using SisInventarios.Application.UseCases.Roles.GetAllRoles;
using SisInventarios.Application.UseCases.Roles.GetButtonAssignments;
using SisInventarios.Application.UseCases.Roles.GetScreenAssignments;
using SisInventarios.Application.UseCases.Roles.UnassignButton;
using SisInventarios.Application.UseCases.Roles.UnassignScreen;
using SisInventarios.Application.UseCases.Roles.UpdateRole;
using SisInventarios.Application.UseCases.Screens.CreateScreen;
using SisInventarios.Application.UseCases.Screens.DeleteScreen;
using SisInventarios.Application.UseCases.Screens.GetAllScreens;
using SisInventarios.Application.UseCases.Screens.UpdateScreen;
using SisInventarios.Application.UseCases.Users.CreateUser;
using SisInventarios.Application.UseCases.Users.DeleteUser;
using SisInventarios.Application.UseCases.Users.GetAllUsers;
using SisInventarios.Application.UseCases.Users.UpdateUser;
using SisInventarios.WPF.Services;

namespace SisInventarios.Tests;

public sealed class UsersRolesTests(ApiFactory api) : IClassFixture<ApiFactory>
{
    private static readonly Guid Biz = ApiFactory.BusinessId;

    private static async Task<Guid> ScreenAsync(HttpScopedMediator m, string key)
    {
        // The key is stored as ButtonName and the name becomes "Pantalla {key}", which the login
        // test expects to see in ActionsByScreen.
        await m.Send(new CreateScreenCommand("Pantalla " + key, null, key));
        return (await m.Send(new GetAllScreensQuery())).Single(s => s.ButtonName == key).Id;
    }

    private static async Task<Guid> RoleAsync(HttpScopedMediator m, string name)
    {
        // All four role flags start false, so a later update can be seen turning them on.
        await m.Send(new CreateRoleCommand(Biz, name, "", false, false, false, false));
        return (await m.Send(new GetAllRolesQuery(Biz))).Single(r => r.Name == name).Id;
    }

    [Fact]
    public async Task Screens_are_created_listed_edited_and_deleted()
    {
        var m = await api.LoginAsync();
        var id = await ScreenAsync(m, "scr_a");

        // The update changes the name, description and key while the id stays the same.
        await m.Send(new UpdateScreenCommand(id, "Editada", "desc", "scr_a2"));
        Assert.Contains(await m.Send(new GetAllScreensQuery()), s => s.Id == id && s.Name == "Editada" && s.ButtonName == "scr_a2");
        await m.Send(new DeleteScreenCommand(id));
        Assert.DoesNotContain(await m.Send(new GetAllScreensQuery()), s => s.Id == id);
    }

    [Fact]
    public async Task Duplicate_screen_key_is_refused_with_its_message()
    {
        var m = await api.LoginAsync();
        await ScreenAsync(m, "scr_dup");

        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => m.Send(new CreateScreenCommand("Otra", null, "scr_dup")));
        // The refusal message quotes the duplicate key.
        Assert.Equal("Ya existe una pantalla con la clave \"scr_dup\".", ex.Message);
    }

    [Fact]
    public async Task Buttons_of_a_screen_are_created_listed_edited_and_deleted()
    {
        var m = await api.LoginAsync();
        var screen = await ScreenAsync(m, "scr_b");

        await m.Send(new CreatePermissionCommand(screen, "Guardar", null, "btn_guardar"));
        // Buttons are permissions of a screen; a new screen has none, so the single one listed is
        // the one just created.
        var id = Assert.Single(await m.Send(new GetAllPermissionsQuery(screen))).Id;
        await m.Send(new UpdatePermissionCommand(id, "Grabar", "d", "btn_grabar"));
        Assert.Contains(await m.Send(new GetAllPermissionsQuery(screen)), p => p.Name == "Grabar" && p.ButtonName == "btn_grabar");
        await m.Send(new DeletePermissionCommand(id));
        Assert.Empty(await m.Send(new GetAllPermissionsQuery(screen)));
    }

    [Fact]
    public async Task Roles_are_created_edited_and_deactivated_taking_their_permissions_from_their_users()
    {
        var m = await api.LoginAsync();
        var id = await RoleAsync(m, "Vendedor");
        var screen = await ScreenAsync(m, "scr_v");
        await m.Send(new CreatePermissionCommand(screen, "Anular", null, "btn_v"));
        // Before it is changed and deactivated, the role gets the screen, its button and one user.
        await m.Send(new AssignScreenCommand(id, screen));
        await m.Send(new AssignButtonCommand(id, (await m.Send(new GetAllPermissionsQuery(screen))).Single().Id));
        await m.Send(new CreateUserCommand(Biz, id, "vendedor", "clave2", "Ven", "Dedor", "v@x.com", null, null, []));

        // Turns on all four flags; the test checks DeleteSales and ViewInvestedValue.
        await m.Send(new UpdateRoleCommand(id, Biz, "Vendedor 2", "d", true, true, true, true));
        var role = (await m.Send(new GetAllRolesQuery(Biz))).Single(r => r.Id == id);
        Assert.True(role is { Name: "Vendedor 2", DeleteSales: true, ViewInvestedValue: true });
        // Deleting the role hides it from GetAllRolesQuery.
        await m.Send(new DeleteRoleCommand(id));
        Assert.DoesNotContain(await m.Send(new GetAllRolesQuery(Biz)), r => r.Id == id);

        // The role's user can still log in, but the permissions loaded for the deleted role come
        // back empty: no screens, no buttons, no actions per screen, and every flag false.
        var perms = await (await api.LoginAsync("vendedor", "clave2")).Send(new LoadUserPermissionsQuery(Guid.Empty, id));
        Assert.Empty(perms.ScreenButtonNames.Concat(perms.ActionButtonNames).Concat(perms.ActionsByScreen.Select(a => a.Screen)));
        Assert.False(perms.CanDeleteSales || perms.CanViewInventoryBranch || perms.CanViewSalesBranch || perms.CanViewInvestedValue);
    }

    [Fact]
    public async Task Assigned_screen_and_button_reach_the_role_users_at_login_and_can_be_unassigned()
    {
        var m = await api.LoginAsync();
        var screen = await ScreenAsync(m, "scr_c");
        await m.Send(new CreatePermissionCommand(screen, "Borrar", null, "btn_c"));
        var button = (await m.Send(new GetAllPermissionsQuery(screen))).Single().Id;
        var role = await RoleAsync(m, "Cajero");
        await m.Send(new CreateUserCommand(Biz, role, "cajero", "clave1", "Caja", "Uno", "c@x.com", null, null, []));

        await m.Send(new AssignScreenCommand(role, screen));
        await m.Send(new AssignButtonCommand(role, button));
        // Assignments made before login appear in the user's permissions.
        var user = await api.LoginAsync("cajero", "clave1");
        var perms = await user.Send(new LoadUserPermissionsQuery(Guid.Empty, role));
        Assert.Contains("scr_c", perms.ScreenButtonNames);
        Assert.Contains("btn_c", perms.ActionButtonNames);
        // ActionsByScreen pairs the button key with the screen's name.
        Assert.Contains(("btn_c", "Pantalla scr_c"), perms.ActionsByScreen);

        // After the button and then the screen are unassigned, both are still listed but marked as
        // not assigned.
        await m.Send(new UnassignButtonCommand(role, button));
        await m.Send(new UnassignScreenCommand(role, screen));
        Assert.False((await m.Send(new GetScreenAssignmentsQuery(role))).Single(s => s.Id == screen).IsAssigned);
        Assert.False((await m.Send(new GetButtonAssignmentsQuery(role, screen))).Single().IsAssigned);
    }

    [Fact]
    public async Task Users_are_created_edited_keeping_the_password_and_deactivated()
    {
        var m = await api.LoginAsync();
        var role = await RoleAsync(m, "Bodega");
        var branch = Guid.NewGuid();
        // The branch is inserted directly so that the user can be linked to it.
        api.Exec($"INSERT INTO \"Us3r_1nv3ntory\".\"branch_office\" (\"ID_branch_office\", \"ID_bussines\", \"name\", \"state\") VALUES ('{branch}', '{Biz}', 'Centro', true)");

        var id = await m.Send(new CreateUserCommand(Biz, role, "ana", "secreta", "Ana", "Lopez", "a@x.com", null, null, [branch]));
        // A null password in the update keeps the stored one, which the login below confirms.
        await m.Send(new UpdateUserCommand(id, role, "ana", null, "Ana María", "Lopez", "a@x.com", "099", null, [branch]));
        var user = (await m.Send(new GetAllUsersQuery(Biz))).Single(u => u.Id == id);
        Assert.True(user is { FullName: "Ana María Lopez", RoleName: "Bodega", Phone: "099" });
        Assert.Equal([branch], user.BranchOfficeIds);
        await api.LoginAsync("ana", "secreta");

        await m.Send(new DeleteUserCommand(id));
        Assert.DoesNotContain(await m.Send(new GetAllUsersQuery(Biz)), u => u.Id == id);
        // After deletion the user drops out of the list, and authenticating with the same username
        // and password returns null.
        Assert.Null(await api.Client().Send(new AuthenticateUserQuery("ana", "secreta")));
    }
}
