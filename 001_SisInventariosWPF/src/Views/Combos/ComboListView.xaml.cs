/*
 * Code-behind that runs the combo list view model's load command on every Loaded event.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.Combos;

namespace SisInventarios.WPF.Views.Combos;

public partial class ComboListView : UserControl
{
    public ComboListView()
    {
        InitializeComponent();
        Loaded += async (_, _) =>
        {
            // If DataContext is unset or of another type, nothing is loaded.
            if (DataContext is ComboListViewModel vm)
            {
                await vm.LoadCommand.ExecuteAsync(null);
            }
        };
    }
}
