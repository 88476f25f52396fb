/*
 * Code-behind that runs the inventory list view model's load command on every Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.Inventory;

namespace SisInventarios.WPF.Views.Inventory;

public partial class InventoryListView : UserControl
{
    public InventoryListView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            // If DataContext is unset or of another type, the list is not loaded.
            if (DataContext is InventoryListViewModel vm)
            {
                await vm.LoadCommand.ExecuteAsync(null);
            }
        };
    }
}
