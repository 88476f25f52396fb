// Stand-in for the WPF-UI package: the snackbar service the view models call, shown in the window's
// SnackbarPresenter (or a WPF popup before one is set).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Wpf.Ui.Controls;

namespace Wpf.Ui;

public interface ISnackbarService
{
    void SetSnackbarPresenter(SnackbarPresenter contentPresenter);
    void Show(string title, string message, ControlAppearance appearance, IconElement? icon, TimeSpan timeout);
}

/// <summary>Shows the message in the presenter (or a popup at the bottom of the main window) until the timeout passes.</summary>
public class SnackbarService : ISnackbarService
{
    private SnackbarPresenter? _presenter;

    public void SetSnackbarPresenter(SnackbarPresenter contentPresenter) => _presenter = contentPresenter;

    public void Show(string title, string message, ControlAppearance appearance, IconElement? icon, TimeSpan timeout)
    {
        var text = new StackPanel { Margin = new Thickness(12) };
        text.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.SemiBold });
        text.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
        var row = new DockPanel();
        if (icon is not null)
        {
            icon.Margin = new Thickness(12, 12, 0, 12);
            row.Children.Add(icon);
        }
        row.Children.Add(text);

        var box = new Border { Child = row, Background = SystemColors.InfoBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) };
        var timer = new DispatcherTimer { Interval = timeout };
        if (_presenter is not null)
        {
            _presenter.Content = box;
            timer.Tick += (_, _) => { timer.Stop(); if (_presenter.Content == box) _presenter.Content = null; };
        }
        else
        {
            var popup = new Popup { Child = box, PlacementTarget = System.Windows.Application.Current?.MainWindow, Placement = PlacementMode.Bottom, IsOpen = true };
            timer.Tick += (_, _) => { timer.Stop(); popup.IsOpen = false; };
        }
        timer.Start();
    }
}
