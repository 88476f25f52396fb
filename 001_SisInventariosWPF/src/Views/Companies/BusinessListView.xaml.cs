/*
 * Code-behind for the business list view that only loads its markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.Companies;

public partial class BusinessListView : UserControl
{
    public BusinessListView()
    {
        InitializeComponent();
    }
}
