/*
 * Runs the product list view model's load command on each Loaded event, but only when that model
 * is the DataContext.
 */
using SisInventarios.WPF.ViewModels.Products;

namespace SisInventarios.WPF.Views.Products;

public partial class ProductListView : UserControl
{
    public ProductListView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            if (DataContext is ProductListViewModel vm)
                await vm.LoadCommand.ExecuteAsync(null);
        };
    }
}
