/*
 * Code-behind for the branch office list view that only loads its markup.
 */
using System.Windows.Controls;

namespace SisInventarios.WPF.Views.BranchOffices;

public partial class BranchOfficeListView : UserControl
{
    public BranchOfficeListView()
    {
        InitializeComponent();
    }
}
