/*
 * Takes its view model through the constructor, makes it the DataContext and runs its load command
 * when the view loads.
 */
using SisInventarios.WPF.ViewModels.PriceConfig;
using System.Windows;

namespace SisInventarios.WPF.Views.PriceConfig;

public partial class PriceConfigView : UserControl
{
    public PriceConfigView(PriceConfigViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        Loaded += async (_, _) => await vm.LoadCommand.ExecuteAsync(null);
    }
}
