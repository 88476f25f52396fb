/*
 * Loads the request list's view model when the view loads, and quick-adds an available product
 * when its grid row is double-clicked.
 */
using SisInventarios.Application.DTOs;
using SisInventarios.WPF.ViewModels.Requests;
using System.Windows;
using System.Windows.Input;

namespace SisInventarios.WPF.Views.Requests;

public partial class RequestListView : UserControl
{
    public RequestListView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            if (DataContext is RequestListViewModel vm)
                await vm.LoadCommand.ExecuteAsync(null);
        };
        AvailableProductsGrid.MouseDoubleClick += OnProductDoubleClick;
    }

    private void OnProductDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Both checks must pass; a double-click with no selected product, or with another
        // DataContext, does nothing.
        if (DataContext is RequestListViewModel vm &&
            AvailableProductsGrid.SelectedItem is AvailableProductDto product)
        {
            vm.QuickAddCreateCommand.Execute(product);
        }
    }
}
