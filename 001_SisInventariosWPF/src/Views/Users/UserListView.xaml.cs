/*
 * Code-behind for the user list; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Users;

public partial class UserListView : UserControl
{
    public UserListView() => InitializeComponent();
}
