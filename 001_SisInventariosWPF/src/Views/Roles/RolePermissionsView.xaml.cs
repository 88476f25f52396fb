/*
 * Code-behind for the role permissions view; it only builds its XAML content.
 */
namespace SisInventarios.WPF.Views.Roles;

public partial class RolePermissionsView : UserControl
{
    public RolePermissionsView()
    {
        InitializeComponent();
    }
}
