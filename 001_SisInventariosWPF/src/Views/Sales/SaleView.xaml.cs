/*
 * Code-behind for the sale screen. On load it hooks the view model's focus request and runs its
 * load command. A double-click on a product row quick-adds that product. Focus requests are
 * handled by walking the visual tree to a text box inside one item of the list bound to
 * ComboResolutions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SisInventarios.Application.DTOs;
using SisInventarios.WPF.ViewModels.Sales;

namespace SisInventarios.WPF.Views.Sales;

public partial class SaleView : UserControl
{
    public SaleView()
    {
        InitializeComponent();

        // Unsubscribing before subscribing keeps a single handler when Loaded fires more than
        // once, for example after the control is re-added to the tree.
        Loaded += async (_, _) =>
        {
            if (DataContext is SaleViewModel vm)
            {
                vm.FocusNextCategoryRequested -= OnFocusNextCategory;
                vm.FocusNextCategoryRequested += OnFocusNextCategory;
                await vm.LoadCommand.ExecuteAsync(null);
            }
        };

        // Detaching here pairs with Loaded, so a view model that outlives this control stops
        // calling into it.
        Unloaded += (_, _) =>
        {
            if (DataContext is SaleViewModel vm)
                vm.FocusNextCategoryRequested -= OnFocusNextCategory;
        };

        ProductGrid.MouseDoubleClick += OnProductDoubleClick;
    }

    private void OnProductDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        if (DataContext is not SaleViewModel vm) return;

        if (ProductGrid.SelectedItem is AvailableProductDto product)
            vm.QuickAddCommand.Execute(product);
    }

    private void OnFocusNextCategory(int index)
    {
        // Queued at Background priority so it runs after pending layout work. If the list or the
        // container at index is not found, nothing is focused.
        Dispatcher.InvokeAsync(() =>
        {
            var itemsControl = FindChildByBinding<ItemsControl>(this, "ComboResolutions");
            if (itemsControl is null) return;

            var container = itemsControl.ItemContainerGenerator.ContainerFromIndex(index);
            if (container is null) return;

            FindChild<Wpf.Ui.Controls.TextBox>(container)?.Focus();

        }, DispatcherPriority.Background);
    }

    private static T? FindChild<T>(DependencyObject parent) where T : DependencyObject
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T t) return t;
            var found = FindChild<T>(child);
            if (found is not null) return found;
        }
        return null;
    }

    /// <summary>
    /// Depth-first search that returns the first T whose ItemsSource binding path equals path, so
    /// the match is made by binding rather than by element name.
    /// </summary>
    private static T? FindChildByBinding<T>(DependencyObject parent, string path)
        where T : FrameworkElement
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T t)
            {
                var be = t.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                if (be?.ParentBinding?.Path?.Path == path) return t;
            }
            var found = FindChildByBinding<T>(child, path);
            if (found is not null) return found;
        }
        return null;
    }
}
