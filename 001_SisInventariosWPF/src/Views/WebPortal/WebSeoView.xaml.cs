/*
 * Code-behind for the web SEO view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebSeoView : UserControl
{
    public WebSeoView() => InitializeComponent();
}
