using Xunit;
using SisInventarios.Application.Common;

namespace SisInventarios.Tests.Common;

public class CurrentUserServiceTests
{
    [Fact]
    public void Permissions_come_from_the_lists_sysadmin_has_all_and_Clear_logs_out()
    {
        var user = new CurrentUserService();
        user.SetUser(Guid.NewGuid(), "ana", Guid.NewGuid(), null, isSysAdmin: false);
        user.SetPermissions(["btn_ventas"], ["btn_guardar"], [("btn_editar", "Productos")], [], false, false, false, false);

        Assert.True(user.IsAuthenticated);
        Assert.True(user.HasScreen("btn_ventas"));
        Assert.False(user.HasScreen("btn_reportes"));
        Assert.True(user.HasAction("btn_editar", "Productos"));
        Assert.False(user.HasAction("btn_editar", "Combos"));

        user.SetUser(Guid.NewGuid(), "root", null, null, isSysAdmin: true);
        Assert.True(user.HasAction("btn_eliminar", "Combos"));

        user.Clear();
        Assert.False(user.IsAuthenticated);
        Assert.False(user.HasAction("btn_guardar"));
    }
}
