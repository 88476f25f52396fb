/*
 * Backs a WPF screen that lists the current business's web pages and swaps between that list and
 * an embedded create/edit form. Each action sends a request through the scoped mediator: the list
 * query is keyed by the current user's BusinessId, and edit, publish toggle and delete send their
 * own requests, with toggle and delete reloading the list afterwards. A fresh form view model is
 * built for each use and given callbacks; OnSaved and OnCancelled hide and discard it. Because
 * IsListVisible is the negation of IsFormVisible, only one pane shows at a time. Load failures go
 * into ErrorMessage, while action failures appear as a danger snackbar.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using Microsoft.Extensions.Configuration;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;
using SisInventarios.Application.UseCases.Web.WebPages;
using SisInventarios.WPF.Services;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.WebPortal;

public partial class WebPageListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;
    private readonly string _portalUrl;

    public WebPageListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser,
        IConfiguration configuration)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
        _portalUrl = (configuration["Api:PortalUrl"] ?? "https://dev.portal.example").TrimEnd('/');
        // The load task is discarded, but LoadAsync catches its own exceptions into ErrorMessage.
        // OnNavigatedTo also loads, so the list may be fetched twice.
        _ = LoadAsync();
    }

    public bool IsListVisible => !IsFormVisible;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(IsEmpty))]
    private bool _isLoading;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// Pages.Count raises no notification for this property, so LoadAsync raises it explicitly
    /// after refilling the collection.
    /// </summary>
    public bool IsEmpty => !IsLoading && Pages.Count == 0;

    [ObservableProperty]
    private WebPageFormViewModel? _formViewModel;

    public ObservableCollection<WebPageListDto> Pages { get; } = [];

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // With no business selected, the method returns early; finally still clears IsLoading,
            // and Pages keeps its previous items.
            if (_currentUser.BusinessId is not { } businessId)
                return;
            var list = await _mediator.Send(new GetWebPagesQuery(businessId));
            // The list is cleared only after the query succeeds, so a failed query leaves the old
            // rows visible beside the error.
            Pages.Clear();
            foreach (var item in list) Pages.Add(item);
            OnPropertyChanged(nameof(IsEmpty));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void New() => ShowForm(null);

    [RelayCommand]
    private async Task EditAsync(WebPageListDto page)
    {
        try
        {
            // The form gets the full page fetched by Id, not the list row; if the fetch fails the
            // form stays hidden and a snackbar reports the error.
            var detail = await _mediator.Send(new GetWebPageByIdQuery(page.Id));
            ShowForm(detail);
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message, ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private async Task TogglePublishAsync(WebPageListDto page)
    {
        if (_currentUser.BusinessId is not { } businessId) return;
        try
        {
            // Sends the negation of the row's current flag, so a published page is unpublished and
            // vice versa.
            await _mediator.Send(new SetWebPagePublishedCommand(page.Id, businessId, _currentUser.UserId, !page.IsPublished));
            await LoadAsync();
            // page is the row captured before the reload, so IsPublished still holds the old
            // state: true here means the page was just unpublished.
            _snackbar.Show(
                page.IsPublished ? "Despublicada" : "Publicada",
                $"\"{page.Title}\" {(page.IsPublished ? "ya no es visible" : "ya es visible")} en el portal.",
                ControlAppearance.Success,
                new SymbolIcon(SymbolRegular.Checkmark24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message, ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private async Task DeleteAsync(WebPageListDto page)
    {
        if (_currentUser.BusinessId is not { } businessId) return;
        var msgBox = new Wpf.Ui.Controls.MessageBox { Title = "Eliminar página" };
        msgBox.Content = "¿Eliminar la página \"" + page.Title + "\"? Esta acción no se puede deshacer.";
        msgBox.PrimaryButtonText = "Eliminar";
        msgBox.CloseButtonText = "Cancelar";
        var confirm = await msgBox.ShowDialogAsync();
        // Any result other than the primary button, including closing the dialog, aborts the
        // delete.
        if (confirm != Wpf.Ui.Controls.MessageBoxResult.Primary) return;
        try
        {
            await _mediator.Send(new DeleteWebPageCommand(page.Id, businessId, _currentUser.UserId));
            await LoadAsync();
            _snackbar.Show("Página eliminada", $"\"{page.Title}\" fue eliminada.", ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Delete24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error", ex.Message, ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(WebPageDto? existing)
    {
        // existing is null when New is used, which puts the form in create mode.
        FormViewModel = new WebPageFormViewModel(_mediator, _currentUser, _portalUrl, existing,
            onSaved: OnSaved,
            onCancelled: OnCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// Declared async void to fit the callback signature; LoadAsync traps its own errors, so the
    /// success snackbar shows even if the reload fails.
    /// </summary>
    private async void OnSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Página actualizada" : "Página creada",
            "Guardado correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(SymbolRegular.Checkmark24),
            TimeSpan.FromSeconds(3));
    }

    private void OnCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// The command task is not awaited; LoadAsync's own catch handles failures.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
