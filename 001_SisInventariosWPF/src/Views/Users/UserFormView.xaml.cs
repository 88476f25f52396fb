/*
 * Code-behind for the user form; focuses the username field once the control is loaded.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.Users;

namespace SisInventarios.WPF.Views.Users;

public partial class UserFormView : UserControl
{
    public UserFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => UsernameField.Focus();
    }
}
