/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class WebAuditListView : UserControl
{
    public WebAuditListView() => InitializeComponent();
}
