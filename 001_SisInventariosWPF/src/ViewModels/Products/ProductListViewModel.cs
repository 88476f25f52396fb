/*
 * Loads a business's products, categories and statuses through the mediator and keeps the full
 * product list in memory. Changes to the category filter or search text narrow that list into a
 * filtered list, which is shown fifty products at a time. Each refilter or page change rebuilds
 * the visible page and raises notifications for every derived flag and label. Add and edit swap
 * the list for a form view model built from the cached categories and statuses, and the form's
 * save callback reloads everything. Deactivation asks for confirmation, sends a delete command and
 * then reloads.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using SisInventarios.Application.UseCases.Products.DeleteProduct;
using SisInventarios.Application.UseCases.Products.GetAllProducts;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Products;

/// <summary>
/// Display item for category filter - wraps Guid? to avoid WPF two-way binding issues
/// </summary>
public record CategoryFilterItem(Guid? Id, string Name)
{
    /// <summary>
    /// Returning Name lets a control that shows the item without a template display the category
    /// name.
    /// </summary>
    public override string ToString() => Name;
}

public partial class ProductListViewModel : ObservableObject, INavigationTarget
{
    // Fields initialized in constructor
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// _all holds every product from the last successful load, while _filtered holds the subset
    /// that matches the current category and search terms; paging reads only _filtered.
    /// </summary>
    private List<ProductDto> _all = new();
    private List<ProductDto> _filtered = new();
    /// <summary>
    /// Cached from the last load and passed to each new form, so a form opened before any load gets
    /// empty lists.
    /// </summary>
    private IReadOnlyList<CategoryDto> _categories = Array.Empty<CategoryDto>();
    private IReadOnlyList<ProductStatusDto> _statuses = Array.Empty<ProductStatusDto>();
    /// <summary>
    /// Zero-based page index into _filtered; ApplyFilters resets it to 0, and the page commands
    /// keep it between 0 and TotalPages - 1.
    /// </summary>
    private int _currentPage;
    private const int PageSize = 50;

    // ObservableProperty fields
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NoCategorySelected))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(HasProducts))]
    private CategoryFilterItem? _selectedCategoryFilter;

    [ObservableProperty]
    private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isFormVisible;

    /// <summary>
    /// Every state flag depends on IsLoading, so toggling it refreshes all of them and the label.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(HasProducts))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(NoCategorySelected))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private ProductFormViewModel? _formViewModel;

    // ====== Computed properties ======

    public bool IsListVisible => !IsFormVisible;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    // Exclusive states: spinner / empty-state CARD / no-category message / results.
    // The empty-search card only appears once the data has loaded.
    public bool NoCategorySelected => !IsLoading && SelectedCategoryFilter?.Id is null;
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText) || SelectedCategoryFilter?.Id is not null;
    /// <summary>
    /// These read _filtered, which raises no notifications of its own, so RefreshPage raises them
    /// explicitly.
    /// </summary>
    public bool IsEmpty => !IsLoading && !NoCategorySelected && _filtered.Count == 0;
    public bool HasProducts => !IsLoading && !NoCategorySelected && _filtered.Count > 0;

    /// <summary>
    /// For example, 120 filtered products give ceil(120/50) = 3 pages; zero products still give 1,
    /// so the label reads "Página 1 de 1".
    /// </summary>
    public int TotalPages => Math.Max(1, (int)Math.Ceiling(_filtered.Count / (double)PageSize));
    public int DisplayPage => _currentPage + 1;
    public bool CanPrev => _currentPage > 0;
    public bool CanNext => _currentPage < TotalPages - 1;
    public string PageLabel => $"Página {DisplayPage} de {TotalPages}";
    /// <summary>
    /// Shows "7 de 120 resultados" while filtered; otherwise it shows the total, dropping the
    /// plural "s" only when there is exactly one product.
    /// </summary>
    public string ResultLabel => IsLoading ? "Cargando…" :
        IsFiltered ? $"{_filtered.Count} de {_all.Count} resultados" : $"{_all.Count} producto{(_all.Count == 1 ? "" : "s")}";

    // ====== Permission heads ======
    public bool CanCreate => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_guardar", "Productos");
    public bool CanEdit => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_editar", "Productos");
    public bool CanDelete => _currentUser.IsSysAdmin || _currentUser.HasAction("btn_eliminar", "Productos");

    // ====== Collections ======
    public ObservableCollection<ProductDto> PagedProducts { get; } = new();
    /// <summary>
    /// After a load, the first entry is always the null-Id "all categories" item.
    /// </summary>
    public ObservableCollection<CategoryFilterItem> CategoryFilters { get; } = new();

    public ProductListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
    }

    // ====== Filtering & paging ======

    partial void OnSelectedCategoryFilterChanged(CategoryFilterItem? value) => ApplyFilters();

    /// <summary>
    /// Both generated change hooks rerun the whole filter, so each keystroke rescans _all.
    /// </summary>
    partial void OnSearchTextChanged(string value) => ApplyFilters();

    private void ApplyFilters()
    {
        // Example: "  Tornillo  3/8 " becomes ["tornillo", "3/8"]. Each term must appear in at
        // least one of the fields, and all terms must match.
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        _filtered = _all.Where(p =>
        {
            // A product outside the selected category is rejected before any text is compared.
            if (SelectedCategoryFilter?.Id is { } cat && p.CategoryId != cat)
                return false;
            if (terms.Length == 0)
                return true;
            var code = p.Code.ToLowerInvariant();
            var name = p.Name.ToLowerInvariant();
            var category = p.CategoryName.ToLowerInvariant();
            // A null description is treated as empty so Contains cannot fail on it.
            var desc = (p.Description ?? string.Empty).ToLowerInvariant();
            return terms.All(t => code.Contains(t) || name.Contains(t) || category.Contains(t) || desc.Contains(t));
        }).ToList();
        // Resetting to the first page keeps the index from pointing past the end of a shorter
        // filtered list.
        _currentPage = 0;
        RefreshPage();
    }

    private void RefreshPage()
    {
        PagedProducts.Clear();
        foreach (var p in _filtered.Skip(_currentPage * PageSize).Take(PageSize))
            PagedProducts.Add(p);
        // The derived properties depend on _filtered and _currentPage, which are plain fields, so
        // their notifications are raised by hand here.
        OnPropertyChanged(nameof(NoCategorySelected));
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasProducts));
        OnPropertyChanged(nameof(TotalPages));
        OnPropertyChanged(nameof(DisplayPage));
        OnPropertyChanged(nameof(CanPrev));
        OnPropertyChanged(nameof(CanNext));
        OnPropertyChanged(nameof(ResultLabel));
        OnPropertyChanged(nameof(PageLabel));
        OnPropertyChanged(nameof(IsFiltered));
    }

    [RelayCommand]
    private void PrevPage()
    {
        // The guard keeps the index in range even if the command runs while the button should be
        // disabled.
        if (!CanPrev) return;
        _currentPage--;
        RefreshPage();
    }

    [RelayCommand]
    private void NextPage()
    {
        if (!CanNext) return;
        _currentPage++;
        RefreshPage();
    }

    // ====== Commands ======

    [RelayCommand]
    private async Task LoadAsync()
    {
        var businessId = _currentUser.BusinessId;
        // Without a business, the method returns before touching IsLoading, leaving any earlier
        // data in place.
        if (businessId is null)
            return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // Load products, categories, and product statuses in parallel
            var productsTask = _mediator.Send(new GetAllProductsQuery(businessId.Value));
            var categoriesTask = _mediator.Send(new GetAllCategoriesQuery(businessId.Value));
            var statusesTask = _mediator.Send(new GetAllProductStatusesQuery(businessId.Value));

            // All three queries start before any await. WhenAll throws if any of them fails, and
            // the later awaits only unwrap results that have already completed.
            await Task.WhenAll(productsTask, categoriesTask, statusesTask);

            _categories = await categoriesTask;
            _statuses = await statusesTask;
            var products = await productsTask;
            _all = products.ToList();

            // Remember a previous selection (e.g. after a save), else fall back to "Todas"
            var prevId = SelectedCategoryFilter?.Id;
            CategoryFilters.Clear();
            CategoryFilters.Add(new CategoryFilterItem(null, "Todas las categorías"));
            foreach (var c in _categories)
                CategoryFilters.Add(new CategoryFilterItem(c.Id, c.Name));
            // The previous choice is restored by Id because the items are new instances; if that
            // category is gone, selection falls back to the "all" entry.
            SelectedCategoryFilter = (prevId is not null
                ? CategoryFilters.FirstOrDefault(f => f.Id == prevId)
                : null) ?? CategoryFilters[0];

            // Needed because setting an equal record does not fire the change hook, yet _all has
            // been replaced and must be refiltered.
            ApplyFilters();
        }
        catch (Exception ex)
        {
            // The inner exception's message is preferred when there is one.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs on success and failure alike, so the spinner state always ends.
            IsLoading = false;
        }
    }

    /// <summary>
    /// A new product starts in the currently filtered category, or none when "all" is selected.
    /// </summary>
    [RelayCommand]
    private void New() => ShowForm(null, SelectedCategoryFilter?.Id);

    [RelayCommand]
    private void Edit(ProductDto product) => ShowForm(product);

    [RelayCommand]
    private async Task DeleteAsync(ProductDto product)
    {
        var dialog = new Wpf.Ui.Controls.MessageBox
        {
            Title = "Desactivar producto",
            Content = $"¿Desactivar el producto \"{product.Name}\"?\n\n" +
                      "Dejará de aparecer en ventas e inventario. El historial existente quedará guardado.",
            PrimaryButtonText = "Desactivar",
            CloseButtonText = "Cancelar",
        };
        var result = await dialog.ShowDialogAsync();
        // Closing or cancelling the dialog aborts without sending anything.
        if (result != Wpf.Ui.Controls.MessageBoxResult.Primary)
            return;
        try
        {
            await _mediator.Send(new DeleteProductCommand(product.Id));
            _snackbar.Show(
                title: "Producto desactivado",
                message: $"\"{product.Name}\" fue desactivado correctamente.",
                appearance: ControlAppearance.Success,
                icon: new SymbolIcon(SymbolRegular.CheckmarkCircle24, 14),
                timeout: TimeSpan.FromSeconds(3));
            // Reloading refreshes the list, categories and counts after the command succeeds.
            await LoadAsync();
        }
        catch (Exception ex)
        {
            _snackbar.Show(
                title: "Error al eliminar",
                message: ex.InnerException?.Message ?? ex.Message,
                appearance: ControlAppearance.Danger,
                icon: new SymbolIcon(SymbolRegular.ErrorCircle24, 14),
                timeout: TimeSpan.FromSeconds(4));
        }
    }

    private void ShowForm(ProductDto? existing, Guid? preselectedCategoryId = null)
    {
        // Guid.Empty is passed when no business is set.
        var businessId = _currentUser.BusinessId ?? Guid.Empty;

        // The form reports back only through these two callbacks, which hide it and release it.
        FormViewModel = new ProductFormViewModel(
            _mediator,
            businessId,
            _categories,
            _statuses,
            existing,
            OnFormSaved,
            OnFormCancelled,
            preselectedCategoryId);
        IsFormVisible = true;
    }

    private void OnFormSaved(bool wasEditing)
    {
        IsFormVisible = false;
        FormViewModel = null;
        // The reload is not awaited, so the snackbar appears immediately; LoadAsync catches its
        // own failures into ErrorMessage.
        _ = LoadAsync();
        _snackbar.Show(
            title: wasEditing ? "Producto actualizado" : "Producto creado",
            message: wasEditing ? "Los cambios fueron guardados correctamente." : "El producto fue registrado correctamente.",
            appearance: ControlAppearance.Success,
            icon: new SymbolIcon(SymbolRegular.CheckmarkCircle24, 14),
            timeout: TimeSpan.FromSeconds(3));
    }

    private void OnFormCancelled()
    {
        IsFormVisible = false;
        FormViewModel = null;
    }

    /// <summary>
    /// Every navigation to this view reloads from the mediator, and the command is started without
    /// being awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
