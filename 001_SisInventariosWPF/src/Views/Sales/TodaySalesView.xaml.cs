/*
 * Loads the branch list on load, and reloads sales each time the view becomes visible again while
 * a branch is selected.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.Sales;

namespace SisInventarios.WPF.Views.Sales;

public partial class TodaySalesView : UserControl
{
    private readonly TodaySalesViewModel _vm;

    public TodaySalesView(TodaySalesViewModel vm)
    {
        InitializeComponent();
        DataContext = _vm = vm;

        Loaded += async (_, _) => await _vm.LoadBranchesCommand.ExecuteAsync(null);

        IsVisibleChanged += async (_, e) =>
        {
            if (e.NewValue is true && _vm.SelectedBranch is not null)
                await _vm.LoadSalesCommand.ExecuteAsync(null);
        };
    }
}
