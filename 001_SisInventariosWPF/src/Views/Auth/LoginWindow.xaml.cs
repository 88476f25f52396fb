/*
 * Login window that binds to its view model and focuses the user name box once content renders,
 * where it also starts an update check without awaiting it. On successful login it opens the main
 * window from a new service scope and then closes itself.
 */
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using SisInventarios.WPF.ViewModels.Auth;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.Views.Auth;

public partial class LoginWindow : FluentWindow
{
    private readonly LoginViewModel _viewModel;
    private readonly IServiceProvider _serviceProvider;

    public LoginWindow(LoginViewModel viewModel, IServiceProvider serviceProvider)
    {
        _viewModel = viewModel;
        _serviceProvider = serviceProvider;
        InitializeComponent();
        DataContext = _viewModel;
        _viewModel.LoginSucceeded += OnLoginSucceeded;
    }

    protected override void OnContentRendered(EventArgs e)
    {
        base.OnContentRendered(e);
        UserNameTextBox.Focus();
        _ = _viewModel.CheckForUpdatesAsync();
    }

    private void OnLoginSucceeded()
    {
        var main = _serviceProvider.CreateScope().ServiceProvider.GetRequiredService<MainWindow>();
        // Showing the main window before closing this one keeps a window open throughout.
        main.Show();
        this.Close();
    }
}
