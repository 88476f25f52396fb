/*
 * Uses the injected inventory report view model as DataContext and runs its load command whenever
 * the view loads.
 */
using SisInventarios.WPF.ViewModels.Reports;

namespace SisInventarios.WPF.Views.Reports;

public partial class InventoryReportView : UserControl
{
    public InventoryReportView(InventoryReportViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        Loaded += async (_, _) => await vm.LoadCommand.ExecuteAsync(null);
    }
}
