/*
 * Drives a WPF page that lists the button permissions of one chosen screen. It offers a searchable
 * screen picker and a text filter over those permissions. Screens load at construction and again
 * on navigation. Choosing a screen starts a permission query through the mediator. Both lists are
 * shown through ListCollectionView wrappers whose predicates read the current search texts.
 * Creating and editing happen in a child PermissionFormViewModel whose callbacks hide the form,
 * while deleting asks for confirmation, sends a command, reloads and reports the outcome in a
 * snackbar.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Permissions.DeletePermission;
using SisInventarios.Application.UseCases.Permissions.GetAllPermissions;
using SisInventarios.Application.UseCases.Screens.GetAllScreens;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Permissions;

public partial class PermissionListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;

    /// <summary>
    /// Backing store for PermissionsView; every load clears it, so it only ever holds the
    /// permissions of the currently selected screen.
    /// </summary>
    private readonly ObservableCollection<PermissionDto> _source = [];
    private readonly ObservableCollection<ScreenDto> _allScreens = [];
    /// <summary>
    /// Each load increments this counter and keeps its own copy; a response whose copy no longer
    /// matches is dropped, so a slow query for an earlier screen cannot overwrite the results of a
    /// newer selection.
    /// </summary>
    private int _permissionsLoadVersion;

    // ── Filtros ───────────────────────────────────────────────────────────────

    [ObservableProperty]
    private string _screenSearchText = string.Empty;

    /// <summary>
    /// Setting this runs OnSelectedScreenChanged, which starts a permission load; null leaves the
    /// list empty.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsScreenSelected))]
    private ScreenDto? _selectedScreen;

    // ── Estado del view ───────────────────────────────────────────────────────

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

    // ── Búsqueda de permisos ──────────────────────────────────────────────────

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    [NotifyPropertyChangedFor(nameof(IsFiltered))]
    private string _searchText = string.Empty;

    // ── Sub-ViewModel del formulario ──────────────────────────────────────────

    [ObservableProperty]
    private PermissionFormViewModel? _formViewModel;

    // ── Vistas filtradas ──────────────────────────────────────────────────────

    public ListCollectionView PermissionsView { get; }
    public ListCollectionView ScreensFilterView { get; }

    // ── Propiedades de UI ─────────────────────────────────────────────────────

    public bool IsListVisible => !IsFormVisible;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);
    public bool IsScreenSelected => SelectedScreen is not null;

    /// <summary>
    /// With 12 permissions loaded and a filter matching 3 this gives "3 de 12 resultados", with one
    /// match "1 de 12 resultado", and unfiltered with a single item "1 botón"; it is empty while
    /// loading or when nothing is loaded.
    /// </summary>
    public string ResultLabel
    {
        get
        {
            if (IsLoading) return string.Empty;
            int total = _source.Count;
            // Counts only the items that pass PermissionFilterPredicate, unlike _source.Count.
            int visible = PermissionsView.Count;
            if (IsFiltered) return $"{visible} de {total} resultado{(visible == 1 ? "" : "s")}";
            if (total > 0) return $"{total} botón{(total == 1 ? "" : "es")}";
            return string.Empty;
        }
    }

    // ── Constructor ───────────────────────────────────────────────────────────

    public PermissionListViewModel(IScopedMediator mediator, ISnackbarService snackbar)
    {
        _mediator = mediator;
        _snackbar = snackbar;

        PermissionsView = new ListCollectionView(_source)
        {
            Filter = PermissionFilterPredicate
        };

        ScreensFilterView = new ListCollectionView(_allScreens)
        {
            Filter = ScreenFilterPredicate
        };

        // The task is not awaited; LoadScreensAsync catches its own exceptions and reports them
        // through ErrorMessage.
        _ = LoadScreensAsync();
    }

    // ── Filtros privados ──────────────────────────────────────────────────────

    private bool ScreenFilterPredicate(object obj)
    {
        // A blank search shows every screen, matched by name ignoring case.
        if (string.IsNullOrWhiteSpace(ScreenSearchText)) return true;
        if (obj is not ScreenDto screen) return false;
        return screen.Name.Contains(ScreenSearchText, StringComparison.OrdinalIgnoreCase);
    }

    private bool PermissionFilterPredicate(object obj)
    {
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        if (obj is not PermissionDto permission) return false;

        // Each space-separated term must appear in at least one of name, description or button
        // name, and terms may match different fields: "guardar admin" matches a permission named
        // "Guardar" described as "solo admin". A null description counts as empty.
        var terms = SearchText
            .Trim()
            .ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        var name = permission.Name.ToLowerInvariant();
        var desc = permission.Description?.ToLowerInvariant() ?? string.Empty;
        var buttonName = permission.ButtonName.ToLowerInvariant();

        return terms.All(t =>
            name.Contains(t) ||
            desc.Contains(t) ||
            buttonName.Contains(t));
    }

    // ── Comandos ──────────────────────────────────────────────────────────────

    [RelayCommand]
    private async Task LoadScreensAsync()
    {
        try
        {
            var screens = await _mediator.Send(new GetAllScreensQuery());
            _allScreens.Clear();
            foreach (var s in screens) _allScreens.Add(s);
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
    }

    [RelayCommand]
    private async Task LoadPermissionsAsync()
    {
        // The version is taken before the await so that the checks after it can tell whether a
        // newer load has started meanwhile.
        var version = ++_permissionsLoadVersion;
        IsLoading = true;
        ErrorMessage = string.Empty;
        // Clearing happens even without a screen, so deselecting a screen empties the list.
        _source.Clear();

        if (SelectedScreen is null)
        {
            IsLoading = false;
            OnPropertyChanged(nameof(ResultLabel));
            return;
        }

        try
        {
            var permissions = await _mediator.Send(new GetAllPermissionsQuery(SelectedScreen.Id));
            // A stale response returns without touching the list, the error or the loading flag,
            // because the newer load owns them.
            if (version != _permissionsLoadVersion) return;

            foreach (var p in permissions)
                _source.Add(p);

            OnPropertyChanged(nameof(ResultLabel));
        }
        catch (Exception ex)
        {
            if (version == _permissionsLoadVersion)
                ErrorMessage = ex.Message;
        }
        finally
        {
            // Only the most recent load turns the loading flag off; a stale call finishing later
            // leaves it as the newer load set it.
            if (version == _permissionsLoadVersion)
                IsLoading = false;
        }
    }

    [RelayCommand]
    private void New()
    {
        // Permissions belong to a screen, so no form opens until one is selected.
        if (SelectedScreen is null) return;
        ShowForm(null);
    }

    [RelayCommand]
    private void Edit(PermissionDto permission)
    {
        ShowForm(permission);
    }

    [RelayCommand]
    private async Task DeleteAsync(PermissionDto permission)
    {
        // Any result other than the primary button cancels the deletion.
        var confirm = new Wpf.Ui.Controls.MessageBox
        {
            Title = "Confirmar eliminación",
            Content = $"¿Eliminar el botón \"{permission.Name}\"?\nEsta acción no se puede deshacer.",
            PrimaryButtonText = "Eliminar",
            CloseButtonText = "Cancelar"
        };

        var result = await confirm.ShowDialogAsync();
        if (result != Wpf.Ui.Controls.MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeletePermissionCommand(permission.Id));
            // A failed reload is reported through ErrorMessage inside LoadPermissionsAsync, so the
            // success snackbar still shows; this catch mainly handles a failing delete command.
            await LoadPermissionsAsync();

            _snackbar.Show(
                "Botón eliminado",
                $"\"{permission.Name}\" fue eliminado correctamente.",
                Wpf.Ui.Controls.ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Checkmark24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                "Error al eliminar",
                ex.Message,
                Wpf.Ui.Controls.ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.Warning24),
                TimeSpan.FromSeconds(4));
        }
    }

    // ── Eventos del formulario ────────────────────────────────────────────────

    private void ShowForm(PermissionDto? existing)
    {
        if (SelectedScreen is null) return;

        // A null existing opens the form for creating; otherwise it edits that permission. The
        // callbacks are how the form hands control back to this list.
        FormViewModel = new PermissionFormViewModel(
            _mediator,
            screenId: SelectedScreen.Id,
            screenName: SelectedScreen.Name,
            existing: existing,
            onSaved: OnFormSaved,
            onCancelled: OnFormCancelled);

        IsFormVisible = true;
    }

    /// <summary>
    /// Runs as a callback, so it is async void; the form is hidden and released before the reload
    /// so the list is visible while it refreshes.
    /// </summary>
    private async void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        await LoadPermissionsAsync();

        _snackbar.Show(
            wasEditing ? "Botón actualizado" : "Botón creado",
            wasEditing ? "Los cambios fueron guardados correctamente." : "El botón fue registrado correctamente.",
            Wpf.Ui.Controls.ControlAppearance.Success,
            new SymbolIcon(wasEditing ? SymbolRegular.Edit24 : SymbolRegular.Add24),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    // ── INavigationTarget ─────────────────────────────────────────────────────

    public void OnNavigatedTo()
    {
        // The returned task is not awaited; errors land in ErrorMessage.
        LoadScreensCommand.ExecuteAsync(null);
    }

    partial void OnSelectedScreenChanged(ScreenDto? value)
    {
        _ = LoadPermissionsAsync();
    }

    partial void OnScreenSearchTextChanged(string value)
    {
        ScreensFilterView.Refresh();
        // If the typed text no longer matches the selected screen's name, the selection is
        // cleared, which through OnSelectedScreenChanged also empties the permission list.
        if (SelectedScreen is not null && !SelectedScreen.Name.Contains(value, StringComparison.OrdinalIgnoreCase))
            SelectedScreen = null;
    }

    partial void OnSearchTextChanged(string value)
    {
        // The view does not re-evaluate its filter on its own, so Refresh reapplies the predicate
        // with the new text before the label recounts the visible items.
        PermissionsView.Refresh();
        OnPropertyChanged(nameof(ResultLabel));
    }
}
