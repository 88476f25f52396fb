/*
 * Keeps a searchable list of screens and a create/edit form that replaces the list while it is
 * open. Rows are fetched through the mediator into a private collection, and a ListCollectionView
 * over that collection applies the search filter. Saving or deleting a screen reloads the whole
 * list and then shows a snackbar. The form view model is rebuilt on each open and dropped on
 * close, and the callbacks passed to it are how it reports back.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Screens.DeleteScreen;
using SisInventarios.Application.UseCases.Screens.GetAllScreens;
using Wpf.Ui;
using Wpf.Ui.Controls;
using MsgBox = Wpf.Ui.Controls.MessageBox;
using MsgBoxResult = Wpf.Ui.Controls.MessageBoxResult;

namespace SisInventarios.WPF.ViewModels.Screens;

public partial class ScreenListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ObservableCollection<ScreenDto> _source = new();

    public ScreenListViewModel(IScopedMediator mediator, ISnackbarService snackbar)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        // The view wraps _source, so refilling _source in LoadAsync updates the bound list without
        // replacing the view.
        ScreensView = new ListCollectionView(_source);
        ScreensView.Filter = FilterPredicate;
        // Fire-and-forget is workable here because LoadAsync catches its own exceptions into
        // ErrorMessage.
        _ = LoadAsync();
    }

    // ── Commands ──────────────────────────────────────────────────────────

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            var screens = await _mediator.Send(new GetAllScreensQuery());
            // Clearing before adding means a reload never shows duplicate rows; if the query
            // throws, the previous rows stay.
            _source.Clear();
            foreach (var s in screens) _source.Add(s);
            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void New() => ShowForm(null);

    [RelayCommand]
    private void Edit(ScreenDto screen) => ShowForm(screen);

    [RelayCommand]
    private async Task DeleteAsync(ScreenDto screen)
    {
        var dialog = new MsgBox
        {
            Title = "Confirmar eliminación",
            Content = $"¿Eliminar la pantalla \"{screen.Name}\"?\nEsta acción no se puede deshacer.",
            PrimaryButtonText = "Eliminar",
            CloseButtonText = "Cancelar",
        };

        // Any result other than the primary button, including closing the dialog, cancels the
        // deletion.
        if (await dialog.ShowDialogAsync() != MsgBoxResult.Primary)
            return;

        try
        {
            // Because LoadAsync handles its own errors, this catch only reports failures of the
            // delete command itself, and the reload runs only after a successful delete.
            await _mediator.Send(new DeleteScreenCommand(screen.Id));
            await LoadAsync();
            _snackbar.Show(
                "Pantalla eliminada",
                $"\"{screen.Name}\" fue eliminada correctamente.",
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Delete24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                "Error al eliminar",
                ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }

    // ── Form ──────────────────────────────────────────────────────────────

    private void ShowForm(ScreenDto? existing)
    {
        // A null screen opens the form to create a new one; the callbacks let the form close
        // itself and trigger the reload.
        FormViewModel = new ScreenFormViewModel(_mediator, existing,
            onSaved: OnFormSaved,
            onCancelled: OnFormCancelled);
        IsFormVisible = true;
    }

    /// <summary>
    /// The form is hidden before the reload so the list is back on screen while it refreshes; the
    /// snackbar wording depends on whether an existing screen was edited.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadAsync();
        _snackbar.Show(
            wasEditing ? "Pantalla actualizada" : "Pantalla creada",
            wasEditing ? "Los cambios fueron guardados correctamente." : "La pantalla fue registrada correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Edit24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// This reloads on every navigation, in addition to the load started by the constructor.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private ScreenFormViewModel? _formViewModel;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    partial void OnSearchTextChanged(string value)
    {
        // Refresh re-runs FilterPredicate so ScreensView.Count matches the new text before
        // ResultLabel is read again.
        ScreensView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }

    public ListCollectionView ScreensView { get; }

    public bool IsListVisible => !IsFormVisible;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);

    public string ResultLabel
    {
        get
        {
            if (IsLoading)
                return string.Empty;
            var total = _source.Count;
            var filtered = ScreensView.Count;
            // With 1 of 5 screens matching, this gives "1 de 5 resultado"; with no search and 3
            // screens, it gives "3 pantallas"; with no search and no screens, it gives an empty
            // string.
            if (IsFiltered)
                return $"{filtered} de {total} resultado{(filtered == 1 ? "" : "s")}";
            return total > 0 ? $"{total} pantalla{(total == 1 ? "" : "s")}" : string.Empty;
        }
    }

    private bool FilterPredicate(object obj)
    {
        if (string.IsNullOrWhiteSpace(SearchText))
            return true;
        if (obj is not ScreenDto s)
            return false;
        // Each space-separated token must appear somewhere, in any of the three fields, ignoring
        // case; for example, "caja ven" matches a screen named "Ventas de caja".
        var tokens = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = s.Name.ToLowerInvariant();
        // A null description is treated as empty, so it never matches a token but does not throw.
        var desc = s.Description?.ToLowerInvariant() ?? string.Empty;
        var buttonName = s.ButtonName.ToLowerInvariant();
        return tokens.All(t => name.Contains(t) || desc.Contains(t) || buttonName.Contains(t));
    }
}
