/*
 * Drives the bundle list screen. On navigation it loads the business's bundles, product options
 * and categories in parallel, then filters the bundles by search text in memory and shows them
 * thirty per page. Filtering and paging both end in RefreshPage, which rebuilds the bound page
 * collection and raises change for every derived count and paging property. New and Edit build a
 * fresh form view model from the cached options and show it in place of the list. The form's save
 * and cancel callbacks hide it again, and a save also reloads the list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Combos.DeleteCombo;
using SisInventarios.Application.UseCases.Combos.GetAllCombos;
using SisInventarios.Application.UseCases.Combos.GetProductOptions;
using System.Windows;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Combos;

/// <summary>
/// ViewModel del listado de combos (composiciones de alias) por negocio.
/// </summary>
public partial class ComboListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator       _mediator;
    private readonly Wpf.Ui.ISnackbarService  _snackbar;
    private readonly ICurrentUserService   _currentUser;

    /// <summary>
    /// Used both to slice _filtered into pages and to compute TotalPages.
    /// </summary>
    private const int PageSize = 30;

    // ── Datos internos ────────────────────────────────────────────────────────
    private List<ComboDto> _all = new();
    /// <summary>
    /// _all holds every bundle from the last load and _filtered the subset matching SearchText. All
    /// counts and paging are derived from _filtered.
    /// </summary>
    private List<ComboDto> _filtered = new();
    /// <summary>
    /// Zero-based and shown to the user as DisplayPage. Every filter pass resets it to 0.
    /// </summary>
    private int _currentPage = 0;
    /// <summary>
    /// These options are cached by LoadAsync and passed to each new form, so a form offers the
    /// options as of the last load.
    /// </summary>
    private IReadOnlyList<ProductStatusPriceOptionDto> _productOptions = Array.Empty<ProductStatusPriceOptionDto>();
    private IReadOnlyList<CategoryDto>                 _categories     = Array.Empty<CategoryDto>();

    // ── Colección paginada ────────────────────────────────────────────────────
    public ObservableCollection<ComboDto> PagedCombos { get; } = new();

    // ── Filtros ───────────────────────────────────────────────────────────────
    [ObservableProperty] private string _searchText = string.Empty;

    // ── Estado de vistas ──────────────────────────────────────────────────────
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    /// <summary>
    /// Raising the dependent properties here is required because each of them returns false or a
    /// loading label while loading.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(HasCombos))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    // ── Sub-ViewModels ────────────────────────────────────────────────────────
    [ObservableProperty] private ComboFormViewModel? _formViewModel;

    // ── Propiedades calculadas ────────────────────────────────────────────────
    public bool IsListVisible => !IsFormVisible;
    public bool IsNotLoading  => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText);
    /// <summary>
    /// Both are false during loading, so neither the empty state nor the list shows until results
    /// arrive.
    /// </summary>
    public bool IsEmpty => !IsLoading && _filtered.Count == 0;
    public bool HasCombos => !IsLoading && _filtered.Count > 0;

    /// <summary>
    /// The result is never below 1. For example, 61 filtered bundles give ceil(61/30) = 3 pages,
    /// and 0 bundles give 1 page.
    /// </summary>
    public int TotalPages  => Math.Max(1, (int)Math.Ceiling(_filtered.Count / (double)PageSize));
    public int DisplayPage => _currentPage + 1;
    public bool CanPrev    => _currentPage > 0;
    public bool CanNext    => _currentPage < TotalPages - 1;
    public string PageLabel => $"Página {DisplayPage} de {TotalPages}";

    /// <summary>"30 de 30 resultados" | "12 combos"</summary>
    public string ResultLabel
    {
        get
        {
            if (IsLoading) return "Cargando…";
            // Compares the filtered count with the loaded total, for example "5 de 42 resultados".
            if (IsFiltered) return $"{_filtered.Count} de {_all.Count} resultados";
            return _all.Count == 1 ? "1 combo" : $"{_all.Count} combos";
        }
    }

    // ── Permisos de acción ────────────────────────────────────────────────────
    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar",   "Configuracion de Combos");
    /// <summary>
    /// A system administrator has every action. Any other user needs the named button action within
    /// the screen's permission group.
    /// </summary>
    public bool CanEdit   => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar",    "Configuracion de Combos");
    public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar",  "Configuracion de Combos");

    // ── Constructor ───────────────────────────────────────────────────────────
    public ComboListViewModel(
        IScopedMediator       mediator,
        Wpf.Ui.ISnackbarService  snackbar,
        ICurrentUserService   currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;
    }

    // ── Filtro y paginación ───────────────────────────────────────────────────
    partial void OnSearchTextChanged(string value) => ApplyFilters();

    private void ApplyFilters()
    {
        // The search ignores case and splits on spaces, and every term must occur somewhere in the
        // name in any order. For example, "caja 2" matches "Caja Grande 2x" but not "Caja Grande".
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        _filtered = _all.Where(c =>
        {
            // A blank search keeps every bundle.
            if (terms.Length == 0) return true;
            var name = c.Name.ToLowerInvariant();
            return terms.All(t => name.Contains(t));
        }).ToList();

        // Going back to the first page keeps an old page index from pointing past the end of a
        // shorter result.
        _currentPage = 0;
        RefreshPage();
    }

    private void RefreshPage()
    {
        PagedCombos.Clear();
        // Page index n takes items n*30 through n*30+29. For example, index 2 shows items 60 to
        // 89.
        foreach (var b in _filtered.Skip(_currentPage * PageSize).Take(PageSize))
            PagedCombos.Add(b);

        // These values come from plain fields rather than observable properties, so their change
        // must be raised by hand here.
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasCombos));
        OnPropertyChanged(nameof(TotalPages));
        OnPropertyChanged(nameof(DisplayPage));
        OnPropertyChanged(nameof(CanPrev));
        OnPropertyChanged(nameof(CanNext));
        OnPropertyChanged(nameof(ResultLabel));
        OnPropertyChanged(nameof(PageLabel));
        OnPropertyChanged(nameof(IsFiltered));
    }

    // ── Paginación ────────────────────────────────────────────────────────────
    [RelayCommand]
    private void PrevPage()
    {
        // The guard keeps the index inside 0 to TotalPages-1.
        if (CanPrev) { _currentPage--; RefreshPage(); }
    }

    [RelayCommand]
    private void NextPage()
    {
        if (CanNext) { _currentPage++; RefreshPage(); }
    }

    // ── Cargar datos ──────────────────────────────────────────────────────────
    [RelayCommand]
    private async Task LoadAsync()
    {
        var businessId = _currentUser.BusinessId;
        // Without a business there is nothing to load, and the list keeps its current contents.
        if (businessId is null) return;

        IsLoading    = true;
        ErrorMessage = string.Empty;

        try
        {
            // All three queries start before any await, so they run concurrently.
            var combosTask     = _mediator.Send(new GetAllCombosQuery(businessId.Value));
            var productsTask   = _mediator.Send(new GetProductOptionsQuery(businessId.Value));
            var categoriesTask = _mediator.Send(new GetAllCategoriesQuery(businessId.Value));

            // If any query fails, the await throws into the catch. The awaits that follow only
            // read results that are already finished.
            await Task.WhenAll(combosTask, productsTask, categoriesTask);

            _productOptions = await productsTask;
            _categories     = await categoriesTask;
            var combos = await combosTask;
            // Reapplying the filters keeps the current search text and returns the view to page
            // one.
            _all = combos.ToList();
            ApplyFilters();
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when there is one, otherwise the outer message.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Clears loading on both success and failure, which also refreshes the count and
            // empty-state properties.
            IsLoading = false;
        }
    }

    // ── Nuevo / Editar combo ──────────────────────────────────────────────────
    [RelayCommand]
    private void New() => ShowForm(null);

    [RelayCommand]
    private void Edit(ComboDto combo) => ShowForm(combo);

    [RelayCommand]
    private async Task DeleteAsync(ComboDto combo)
    {
        var box = new Wpf.Ui.Controls.MessageBox
        {
            Title = "Desactivar combo",
            Content = $"¿Desactivar el combo \"{combo.Name}\"?\n\nDejará de aparecer en ventas. Las ventas existentes no se verán afectadas.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText = "Cancelar"
        };
        var result = await box.ShowDialogAsync();

        // Any choice other than the primary button, including closing the dialog, cancels the
        // deactivation.
        if (result != Wpf.Ui.Controls.MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new DeleteComboCommand(combo.Id));
            _snackbar.Show(
                "Combo desactivado",
                $"\"{combo.Name}\" fue desactivado correctamente.",
                Wpf.Ui.Controls.ControlAppearance.Success,
                new SymbolIcon(SymbolRegular.Checkmark24, 14),
                TimeSpan.FromSeconds(3));
            // Reloads from the server so the list reflects the deactivation.
            await LoadAsync();
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                "Error al eliminar",
                ex.InnerException?.Message ?? ex.Message,
                Wpf.Ui.Controls.ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24, 14),
                TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(ComboDto? existing)
    {
        // A new form is built on every open, so no input carries over between edits. A null
        // existing value opens the form in create mode.
        FormViewModel = new ComboFormViewModel(
            _mediator,
            _currentUser.UserId,
            _currentUser.BusinessId ?? Guid.Empty,
            _productOptions,
            _categories,
            existing,
            onSaved:     OnFormSaved,
            onCancelled: OnFormCancelled);

        IsFormVisible = true;
    }

    private void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        // The reload is not awaited, so the snackbar appears at once. LoadAsync catches its own
        // failures into ErrorMessage.
        _ = LoadAsync();
        _snackbar.Show(
            wasEditing ? "Combo actualizado" : "Combo creado",
            wasEditing ? "Los cambios fueron guardados correctamente." : "El combo fue registrado correctamente.",
            Wpf.Ui.Controls.ControlAppearance.Success,
            new SymbolIcon(SymbolRegular.Checkmark24, 14),
            TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        // Dropping the form view model discards any input that was not saved.
        FormViewModel = null;
    }

    // ── INavigationTarget ─────────────────────────────────────────────────────
    public void OnNavigatedTo() => _ = LoadCommand.ExecuteAsync(null);
}
