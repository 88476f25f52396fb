/*
 * Code-behind for the web badge list; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebBadgeListView : UserControl
{
    public WebBadgeListView() => InitializeComponent();
}
