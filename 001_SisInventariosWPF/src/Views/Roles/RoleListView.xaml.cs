/*
 * Code-behind for the role list; it only builds its XAML content.
 */
namespace SisInventarios.WPF.Views.Roles;

public partial class RoleListView : UserControl
{
    public RoleListView()
    {
        InitializeComponent();
    }
}
