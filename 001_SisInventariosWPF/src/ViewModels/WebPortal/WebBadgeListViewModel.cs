/*
 * Backs a screen that lists a business's web badges, opens a create or edit form in place of the
 * list, and deactivates badges after the user confirms. Loading sends GetAllWebBadgesAdminQuery
 * through the mediator and refills Badges. It runs on construction and again on each navigation to
 * the view. ShowForm builds a form view model wired to OnSaved and OnCancelled, and both callbacks
 * hide and drop that form. IsFormVisible drives IsListVisible, so only one of the list or the form
 * is shown at a time.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebBadges.DeleteWebBadge;
using SisInventarios.Application.UseCases.Web.WebBadges.GetAllWebBadgesAdmin;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebBadgeListViewModel : ObservableObject, INavigationTarget
{
    private const string Screen = "web_badges";

    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    public bool IsListVisible => !IsFormVisible;

    /// <summary>
    /// True for system admins, or for users granted the "web_badges" screen.
    /// </summary>
    public bool CanManage => _currentUser.IsSysAdmin || _currentUser.HasScreen(Screen);

    public ObservableCollection<WebBadgeDto> Badges { get; } = new();

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    [ObservableProperty]
    private WebBadgeFormViewModel? _formViewModel;

    public WebBadgeListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
        // The task is discarded; failures inside LoadAsync's try block surface through
        // ErrorMessage instead.
        _ = LoadAsync();
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        ErrorMessage = string.Empty;
        try
        {
            // With no current business there is nothing to query, so Badges keeps its previous
            // contents and no error is shown.
            if (_currentUser.BusinessId is not { } businessId) return;
            var result = await _mediator.Send(new GetAllWebBadgesAdminQuery(businessId));
            // Clearing happens only after the query returns, so a failed query leaves the previous
            // list on screen.
            Badges.Clear();
            foreach (var b in result)
                Badges.Add(b);
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
    }

    [RelayCommand]
    private void New() => ShowForm(null);

    [RelayCommand]
    private void Edit(WebBadgeDto badge) => ShowForm(badge);

    [RelayCommand]
    private async Task DeleteAsync(WebBadgeDto badge)
    {
        var dialog = new MessageBox
        {
            Title = "Desactivar etiqueta",
            Content = $"¿Desactivar la etiqueta \"{badge.Name}\"?\n\nDejará de estar disponible para nuevos productos. Los productos que ya la usan no se ven afectados.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText = "Cancelar"
        };

        var result = await dialog.ShowDialogAsync();
        // Any result other than the primary button, such as Cancelar or closing the dialog, aborts
        // without sending the command.
        if (result != MessageBoxResult.Primary)
            return;

        try
        {
            await _mediator.Send(new DeleteWebBadgeCommand(badge.Id));
            // LoadAsync catches its own failures into ErrorMessage, so the success snackbar still
            // appears even if the reload fails.
            await LoadAsync();
            _snackbar.Show(
                "Etiqueta desactivada",
                $"\"{badge.Name}\" fue desactivada.",
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Tag24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(WebBadgeDto? existing)
    {
        if (_currentUser.BusinessId is not { } businessId) return;
        // A null existing badge makes the form create a new badge; a non-null one makes it edit
        // that badge.
        FormViewModel = new WebBadgeFormViewModel(
            _mediator,
            businessId,
            existing,
            OnSaved,
            OnCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// Called by the form after a save; wasEditing chooses between the updated and created snackbar
    /// titles.
    /// </summary>
    private async void OnSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Etiqueta actualizada" : "Etiqueta creada",
            "Guardado correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(SymbolRegular.CheckmarkCircle24),
            TimeSpan.FromSeconds(3));
    }

    private void OnCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// The returned task is not awaited, so navigation does not wait for the reload.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
