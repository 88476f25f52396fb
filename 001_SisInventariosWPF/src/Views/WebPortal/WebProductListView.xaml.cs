/*
 * Code-behind for the web product list; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebProductListView : UserControl
{
    public WebProductListView() => InitializeComponent();
}
