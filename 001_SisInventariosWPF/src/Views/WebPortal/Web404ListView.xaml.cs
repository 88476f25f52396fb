/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.WebPortal;

public partial class Web404ListView : UserControl
{
    public Web404ListView() => InitializeComponent();
}
