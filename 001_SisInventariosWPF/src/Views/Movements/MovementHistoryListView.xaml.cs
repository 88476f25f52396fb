/*
 * Code-behind that loads the movement history as soon as the view appears.
 */
using SisInventarios.WPF.ViewModels.Movements;

namespace SisInventarios.WPF.Views.Movements;

public partial class MovementHistoryListView : UserControl
{
    public MovementHistoryListView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            // Does nothing unless a MovementHistoryListViewModel was set as DataContext.
            if (DataContext is MovementHistoryListViewModel vm)
                await vm.LoadCommand.ExecuteAsync(null);
        };
    }
}
