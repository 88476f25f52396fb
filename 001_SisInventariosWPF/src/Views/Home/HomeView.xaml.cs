/*
 * Code-behind for the home view that only loads its markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Home;

public partial class HomeView : UserControl
{
    public HomeView()
    {
        InitializeComponent();
    }
}
