/*
 * Binds the injected daily report view model and starts its load command once the view loads.
 */
using SisInventarios.WPF.ViewModels.Reports;

namespace SisInventarios.WPF.Views.Reports;

public partial class DailyReportView : UserControl
{
    public DailyReportView(DailyReportViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        Loaded += async (_, _) => await vm.LoadCommand.ExecuteAsync(null);
    }
}
