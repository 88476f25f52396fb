/*
 * Runs the view model's load command each time the control is loaded, provided its DataContext is
 * a SmallBoxPageViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using SisInventarios.WPF.ViewModels.SmallBox;

namespace SisInventarios.WPF.Views.SmallBox;

public partial class SmallBoxPageView : UserControl
{
    public SmallBoxPageView()
    {
        InitializeComponent();

        Loaded += async (_, _) =>
        {
            if (DataContext is SmallBoxPageViewModel vm)
                await vm.LoadCommand.ExecuteAsync(null);
        };
    }
}
