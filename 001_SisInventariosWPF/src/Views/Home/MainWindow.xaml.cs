using SisInventarios.WPF.ViewModels.Home;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.Views.Home;

/// <summary>
/// The shell after login: sidebar of the modules the user may open, the current screen and the snackbars.
/// </summary>
public partial class MainWindow : FluentWindow
{
    public MainWindow(MainViewModel viewModel, ISnackbarService snackbarService)
    {
        InitializeComponent();
        DataContext = viewModel;
        snackbarService.SetSnackbarPresenter(SnackbarPresenter);
        System.Windows.Application.Current.MainWindow = this;
        viewModel.StartBackgroundTasks();
    }
}
