/*
 * Code-behind for the screen list; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Screens;

public partial class ScreenListView : UserControl
{
    public ScreenListView() => InitializeComponent();
}
