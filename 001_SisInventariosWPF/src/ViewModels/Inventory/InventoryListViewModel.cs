/*
 * Drives an inventory list screen. It first loads the current business's branches, categories and
 * product statuses through the mediator and builds branch and category filter options from them.
 * It then fetches inventory for the selected branch. Loaded items stay in a full list, which
 * branch, category and a debounced free-text search narrow into a filtered list that is shown
 * fifty items per page. Changing the branch reloads from the backend, while changing the category
 * or the search text only re-filters in memory. Choosing an item opens a stock operation view
 * model whose callbacks hide it, and on completion reload the inventory.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Inventory.GetInventory;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Inventory;

public partial class InventoryListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// _all holds the last loaded inventory. _filtered is rebuilt from it by ApplyFilters and feeds
    /// paging, counts and the stock total.
    /// </summary>
    private List<InventoryProductDto> _all = [];
    private List<InventoryProductDto> _filtered = [];
    public ObservableCollection<InventoryProductDto> PagedItems { get; } = [];

    /// <summary>
    /// Zero-based page index, set back to 0 every time the filters are reapplied.
    /// </summary>
    private int _currentPage;
    private const int PageSize = 50;

    public ObservableCollection<FilterOption> BranchFilters { get; } = [];
    public ObservableCollection<FilterOption> CategoryFilters { get; } = [];

    /// <summary>
    /// Assigning a branch starts a backend reload through OnSelectedBranchChanged, unless
    /// _suppressBranchReload is set.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NoBranchSelected))]
    [NotifyPropertyChangedFor(nameof(HasNoBranchAccess))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(HasItems))]
    private FilterOption? _selectedBranch;

    [ObservableProperty]
    private FilterOption? _selectedCategory;

    [ObservableProperty] private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isOperationVisible;

    /// <summary>
    /// Most visibility flags require IsLoading to be false, so they are re-raised whenever it
    /// changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(HasItems))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(NoBranchSelected))]
    [NotifyPropertyChangedFor(nameof(HasNoBranchAccess))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    [NotifyPropertyChangedFor(nameof(HasNoBranchAccess))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    private StockOperationViewModel? _operationViewModel;

    public bool IsListVisible => !IsOperationVisible;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// NoBranchSelected means options exist but none is chosen. HasNoBranchAccess means a load
    /// finished without error and produced no branch options at all.
    /// </summary>
    public bool NoBranchSelected => !IsLoading && BranchFilters.Count > 0 && SelectedBranch is null;
    public bool HasNoBranchAccess => !IsLoading && !HasErrorMessage && BranchFilters.Count == 0;
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText) || SelectedCategory?.Id is not null;
    /// <summary>
    /// The two branch states are excluded so that only one empty-state message applies at a time.
    /// </summary>
    public bool IsEmpty => !IsLoading && !NoBranchSelected && !HasNoBranchAccess && _filtered.Count == 0;
    public bool HasItems => !IsLoading && !NoBranchSelected && _filtered.Count > 0;

    /// <summary>
    /// For example, 120 filtered items give ceil(2.4) = 3 pages. Zero items still report 1 page, so
    /// the label reads "Página 1 de 1".
    /// </summary>
    public int TotalPages => Math.Max(1, (int)Math.Ceiling(_filtered.Count / (double)PageSize));
    public int DisplayPage => _currentPage + 1;
    public bool CanPrev => _currentPage > 0;
    public bool CanNext => _currentPage < TotalPages - 1;
    public string PageLabel => $"Página {DisplayPage} de {TotalPages}";

    /// <summary>
    /// Sums over every filtered item, not just the current page.
    /// </summary>
    public int TotalStock => _filtered.Sum(i => i.TotalAmount);

    public string ResultLabel
    {
        get
        {
            if (IsLoading)
                return "Cargando…";

            // For example, 12 matches out of 80 loaded items reads "12 de 80 productos · N
            // unidades".
            if (IsFiltered)
                return $"{_filtered.Count} de {_all.Count} productos · {TotalStock} unidades";

            return $"{_all.Count} productos · {TotalStock} unidades";
        }
    }

    /// <summary>
    /// Sysadmins can always operate. Other users need the named action on the "Inventarios
    /// Individuales" screen.
    /// </summary>
    public bool CanOperate => _currentUser.IsSysAdmin ||
                              _currentUser.HasAction("btn_guardar", "Inventarios Individuales");

    private IReadOnlyList<ProductStatusDto> _statuses = Array.Empty<ProductStatusDto>();
    /// <summary>
    /// RebuildFilters sets this while it assigns SelectedBranch, so the assignment does not start a
    /// load. LoadAsync then calls LoadInventoryAsync itself.
    /// </summary>
    private bool _suppressBranchReload;

    public InventoryListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
    }

    private CancellationTokenSource? _searchDebounce;
    private CancellationTokenSource? _inventoryLoad;

    /// <summary>
    /// Each text change cancels the pending delay and starts a new one. ApplyFilters runs only
    /// after 500 ms pass with no further change, and the cancellation exception is swallowed.
    /// </summary>
    private async void DebounceSearch()
    {
        _searchDebounce?.Cancel();
        _searchDebounce = new CancellationTokenSource();
        try
        {
            await Task.Delay(500, _searchDebounce.Token);
            ApplyFilters();
        }
        catch (TaskCanceledException)
        {
        }
    }

    partial void OnSelectedBranchChanged(FilterOption? value)
    {
        if (_suppressBranchReload)
            return;

        // The returned task is discarded. LoadInventoryAsync catches its own exceptions and
        // reports them through ErrorMessage.
        _ = LoadInventoryAsync();
    }

    partial void OnSelectedCategoryChanged(FilterOption? value) => ApplyFilters();
    partial void OnSearchTextChanged(string value) => DebounceSearch();

    private void ApplyFilters()
    {
        // The search text becomes lowercase terms split on spaces. An item must match every term
        // in its code, name, category or branch name. For example, "tor 10" keeps an item whose
        // name contains "tor" and whose code contains "10".
        var terms = SearchText.Trim()
            .ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        _filtered = _all.Where(i =>
        {
            // A branch option with a null Id, the "all branches" entry, skips the branch check.
            if (SelectedBranch?.Id is { } branchId && i.BranchOfficeId != branchId)
                return false;

            if (SelectedCategory?.Id is { } catId && i.CategoryId != catId)
                return false;

            if (terms.Length == 0)
                return true;

            var code = i.ProductCode.ToLowerInvariant();
            var name = i.ProductName.ToLowerInvariant();
            var cat = i.CategoryName.ToLowerInvariant();
            var br = i.BranchOfficeName.ToLowerInvariant();

            return terms.All(t =>
                code.Contains(t) ||
                name.Contains(t) ||
                cat.Contains(t) ||
                br.Contains(t));
        }).ToList();

        // Jump back to the first page, because the previous page may not exist in the new result.
        _currentPage = 0;
        RefreshPage();
    }

    private void RefreshPage()
    {
        PagedItems.Clear();
        foreach (var item in _filtered.Skip(_currentPage * PageSize).Take(PageSize))
            PagedItems.Add(item);

        // These properties are computed rather than generated, so they must be raised by hand
        // after _filtered or _currentPage changes.
        OnPropertyChanged(nameof(NoBranchSelected));
        OnPropertyChanged(nameof(HasNoBranchAccess));
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasItems));
        OnPropertyChanged(nameof(TotalPages));
        OnPropertyChanged(nameof(DisplayPage));
        OnPropertyChanged(nameof(CanPrev));
        OnPropertyChanged(nameof(CanNext));
        OnPropertyChanged(nameof(ResultLabel));
        OnPropertyChanged(nameof(PageLabel));
        OnPropertyChanged(nameof(IsFiltered));
        OnPropertyChanged(nameof(TotalStock));
    }

    [RelayCommand]
    private void PrevPage()
    {
        if (CanPrev) { _currentPage--; RefreshPage(); }
    }

    [RelayCommand]
    private void NextPage()
    {
        if (CanNext) { _currentPage++; RefreshPage(); }
    }

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Without a business id nothing is loaded and the flags are left untouched.
        if (_currentUser.BusinessId is not { } businessId)
            return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // All three queries are started before awaiting, so they run concurrently. The later
            // awaits only collect results that are already complete.
            var branchesTask = _mediator.Send(
                new GetAllBranchOfficesQuery(businessId));
            var categoriesTask = _mediator.Send(
                new GetAllCategoriesQuery(businessId));
            var statusesTask = _mediator.Send(
                new GetAllProductStatusesQuery(businessId));

            await Task.WhenAll(branchesTask, categoriesTask, statusesTask);

            _statuses = await statusesTask;

            // Sysadmin ve todo; el resto solo las sucursales asignadas.
            var branches = _currentUser.IsSysAdmin
                ? (await branchesTask).ToList()
                : (await branchesTask)
                    .Where(b => _currentUser.BranchOfficeIds.Contains(b.Id))
                    .ToList();

            RebuildFilters(branches, await categoriesTask);
        }
        catch (Exception ex)
        {
            // The inner exception's message is preferred. Returning here skips the inventory load
            // and leaves the previous filters in place.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            IsLoading = false;
            return;
        }

        // Runs after RebuildFilters so that SelectedBranch is already settled.
        await LoadInventoryAsync();
    }

    private async Task LoadInventoryAsync()
    {
        if (_currentUser.BusinessId is not { } businessId)
            return;

        // With no branch the list is emptied, which lets NoBranchSelected or HasNoBranchAccess
        // drive the view.
        if (SelectedBranch is null)
        {
            _all = [];
            ApplyFilters();
            IsLoading = false;
            return;
        }

        // Cancela la carga anterior si el usuario cambió de sucursal
        _inventoryLoad?.Cancel();
        // The local cts keeps this load's identity for the staleness checks below.
        var cts = _inventoryLoad = new CancellationTokenSource();

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var result = await _mediator.Send(
                new GetInventoryQuery(businessId, SelectedBranch.Id), cts.Token);

            // If a newer load replaced _inventoryLoad, or this load was cancelled, the result is
            // dropped so it cannot overwrite newer data.
            if (!ReferenceEquals(_inventoryLoad, cts) || cts.Token.IsCancellationRequested)
                return;

            var items = result.ToList();

            // Defensa en profundidad: por si el backend no filtrara,
            // nunca se muestra inventario fuera de las sucursales asignadas
            if (!_currentUser.IsSysAdmin)
            {
                var assignedIds = _currentUser.BranchOfficeIds.ToHashSet();
                items = items.Where(i => assignedIds.Contains(i.BranchOfficeId)).ToList();
            }

            _all = items;
            ApplyFilters();   // reinicia la paginación
        }
        catch (OperationCanceledException)
        {
            // Sucursal cambiada; se ignora silenciosamente
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Only the most recent load clears IsLoading, so an older call finishing late does not
            // hide the newer load's busy state.
            if (ReferenceEquals(_inventoryLoad, cts))
                IsLoading = false;
        }
    }

    private void RebuildFilters(
        IReadOnlyList<BranchOfficeDto> branches,
        IReadOnlyList<CategoryDto> categories)
    {
        // Conserva la selección previa si sigue siendo válida
        var prevBranch = SelectedBranch?.Id;
        var prevCategory = SelectedCategory?.Id;

        BranchFilters.Clear();
        // The "all branches" option is offered only when there is more than one branch and the
        // user is a sysadmin or has the branch-view permission. Its null Id is passed to
        // GetInventoryQuery as the branch.
        if (branches.Count > 1)
            if (_currentUser.IsSysAdmin || _currentUser.CanViewInventoryBranch)
                BranchFilters.Add(new FilterOption(null, "Todas las sucursales"));

        foreach (var b in branches)
            BranchFilters.Add(new FilterOption(b.Id, b.Name));

        _suppressBranchReload = true;
        // The previous branch is kept if its Id is still offered, and otherwise the first option
        // is used. A previous null Id, meaning none or "all branches", also resolves to the first
        // option.
        SelectedBranch = BranchFilters.Count == 0
            ? null
            : (prevBranch is null
                ? BranchFilters[0]
                : BranchFilters.FirstOrDefault(f => f.Id == prevBranch) ?? BranchFilters[0]);
        _suppressBranchReload = false;

        CategoryFilters.Clear();
        CategoryFilters.Add(new FilterOption(null, "Todas las categorías"));
        foreach (var c in categories)
            CategoryFilters.Add(new FilterOption(c.Id, c.Name));

        // This assignment is not suppressed, so OnSelectedCategoryChanged re-filters the current
        // _all right away.
        SelectedCategory = prevCategory is null
            ? CategoryFilters[0]
            : CategoryFilters.FirstOrDefault(f => f.Id == prevCategory) ?? CategoryFilters[0];
    }

    [RelayCommand]
    private void Operate(InventoryProductDto item)
    {
        // Receives the statuses from LoadAsync. These are still the empty array if that load has
        // not finished or has failed.
        OperationViewModel = new StockOperationViewModel(
            _mediator, _currentUser, item, _statuses,
            OnOperationCompleted,
            OnOperationCancelled);

        IsOperationVisible = true;
    }

    private void OnOperationCompleted()
    {
        IsOperationVisible = false;
        OperationViewModel = null;

        // Reloads so the list shows the new stock. The snackbar appears at once, without waiting
        // for the reload.
        _ = LoadInventoryAsync();
        _snackbar.Show(
            "Operación registrada",
            "El stock fue actualizado correctamente.",
            ControlAppearance.Success,
            new SymbolIcon(SymbolRegular.CheckmarkCircle24),
            TimeSpan.FromSeconds(3));
    }

    private void OnOperationCancelled()
    {
        IsOperationVisible = false;
        OperationViewModel = null;
    }

    /// <summary>
    /// Every navigation to the screen runs the full load again, and the returned task is not
    /// awaited.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
