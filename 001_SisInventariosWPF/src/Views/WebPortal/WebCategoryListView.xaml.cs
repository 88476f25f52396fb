/*
 * Code-behind for the web category list; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebCategoryListView : UserControl
{
    public WebCategoryListView() => InitializeComponent();
}
