/*
 * Code-behind for the screen form; puts keyboard focus on the name field once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.Screens;

namespace SisInventarios.WPF.Views.Screens;

public partial class ScreenFormView : UserControl
{
    public ScreenFormView()
    {
        InitializeComponent();
        Loaded += (_, _) => NameField.Focus();
    }
}
