/*
 * Code-behind for the web home page; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebHomeView : UserControl
{
    public WebHomeView() => InitializeComponent();
}
