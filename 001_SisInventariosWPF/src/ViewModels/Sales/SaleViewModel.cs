/*
 * Drives the point-of-sale screen. It loads the current business's branches, payment methods,
 * combos and repair product, then the products and pending sale requests of the selected branch.
 * Sale lines live in two places: CartItems holds quick-added, change, repair and request lines,
 * and ComboGroups holds confirmed combos. Both feed Total, while Payments feed TotalPaid and
 * Remaining, and collection handlers raise those totals again on every edit. RegisterAsync checks
 * minimum prices and stock, sends one RegisterSaleCommand holding every line, payment, change and
 * repair, then clears the sale and reloads the branch data. Picking another branch clears the sale
 * and reloads, except while LoadAsync is refilling the branch list.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Combos.GetAllCombos;
using SisInventarios.Application.UseCases.PaymentMethods.GetAllPaymentMethods;
using SisInventarios.Application.UseCases.Requests.GetPendingVentaRequests;
using SisInventarios.Application.UseCases.Sales.GetAllBranchProducts;
using SisInventarios.Application.UseCases.Sales.GetAvailableProducts;
using SisInventarios.Application.UseCases.Sales.GetRepairProductId;
using SisInventarios.Application.UseCases.Sales.RegisterSale;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Sales;

public partial class SaleViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    // ── Sucursal ──────────────────────────────────────────────────────────────
    public ObservableCollection<BranchOfficeDto> Branches { get; } = [];
    [ObservableProperty] private BranchOfficeDto? _selectedBranch;
    /// <summary>
    /// LoadAsync sets this while it clears and refills Branches, so the SelectedBranch changes that
    /// causes neither clear the sale nor start a second load; LoadAsync then loads the branch data
    /// itself.
    /// </summary>
    private bool _suppressBranchReload;

    // ── Productos ─────────────────────────────────────────────────────────────
    private IReadOnlyList<AvailableProductDto> _available = [];
    /// <summary>Todos los productos de la sucursal, también sin stock (producto devuelto en un cambio).</summary>
    public ObservableCollection<AvailableProductDto> BranchProducts { get; } = [];
    /// <summary>
    /// Rebuilt from _available by ApplyFilter whenever the search text or the branch data changes.
    /// </summary>
    public ObservableCollection<AvailableProductDto> FilteredProducts { get; } = [];
    [ObservableProperty] private string _searchText = string.Empty;
    [ObservableProperty] private AvailableProductDto? _selectedProduct;

    // ── Carrito ───────────────────────────────────────────────────────────────
    public ObservableCollection<CartItemViewModel> CartItems { get; } = [];
    /// <summary>
    /// Each confirmed combo is one group of lines that share a ComboInstanceId; AllLines joins
    /// these lines with CartItems for totals and registration.
    /// </summary>
    public ObservableCollection<ComboGroupDisplay> ComboGroups { get; } = [];

    // ── Combos ────────────────────────────────────────────────────────────────
    public ObservableCollection<ComboDto> Combos { get; } = [];
    [ObservableProperty] private ComboDto? _selectedCombo;
    /// <summary>
    /// Per-item choices for the combo being set up. It is filled by StartCombo and emptied by
    /// ConfirmCombo or CancelCombo.
    /// </summary>
    public ObservableCollection<ComboItemResolution> ComboResolutions { get; } = [];
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsResolvingCombo))]
    private ComboDto? _resolvingCombo;
    public bool IsResolvingCombo => ResolvingCombo is not null;

    /// <summary>
    /// Backing delegate for the custom event below; FocusNextCategory invokes it directly.
    /// </summary>
    private Action<int>? _focusNextCategoryRequested;

    /// <summary>Pide a la vista el foco en la categoría del combo con ese índice. La vista se suscribe en cada Loaded: un mismo manejador queda una sola vez.</summary>
    public event Action<int>? FocusNextCategoryRequested
    {
        // Removing first is a no-op for a handler that is not subscribed, so the first
        // subscription simply adds it and later ones do not stack copies.
        add { _focusNextCategoryRequested -= value; _focusNextCategoryRequested += value; }
        remove => _focusNextCategoryRequested -= value;
    }

    // ── Pagos ─────────────────────────────────────────────────────────────────
    public ObservableCollection<PaymentMethodDto> PaymentMethods { get; } = [];
    [ObservableProperty] private PaymentMethodDto? _selectedPaymentMethod;
    public ObservableCollection<PaymentQuotaDto> Quotas { get; } = [];
    [ObservableProperty] private PaymentQuotaDto? _selectedQuota;
    [ObservableProperty] private decimal _paymentAmount;
    public ObservableCollection<PaymentLineViewModel> Payments { get; } = [];
    /// <summary>
    /// Not raised automatically; OnSelectedPaymentMethodChanged raises it after rebuilding Quotas.
    /// </summary>
    public bool HasQuotas => Quotas.Count > 0;

    // ── Cambio y reparación ───────────────────────────────────────────────────
    [ObservableProperty] private AvailableProductDto? _changeOldProduct;
    [ObservableProperty] private decimal _changePriceDifference;
    /// <summary>
    /// Price row of the returned product. AddChange captures it here because it clears
    /// ChangeOldProduct right after, and RegisterAsync sends it in SaleChangeInput.
    /// </summary>
    private Guid _changeOldPriceId;

    /// <summary>
    /// Set from GetRepairProductIdQuery in LoadAsync; null means there is no repair product to look
    /// up in the branch.
    /// </summary>
    private Guid? _repairProductId;
    /// <summary>
    /// The branch's price row for the repair product, found in LoadBranchDataAsync. While it is
    /// null, AddRepair refuses and no repair line is looked for at registration.
    /// </summary>
    private AvailableProductDto? _repairPrice;
    /// <summary>
    /// Trimmed detail of the repair line in the cart. It is kept apart because the RepairDetail
    /// input is cleared once the line is added, and it is cleared again by RemoveItem or ClearSale.
    /// </summary>
    private string _repairDetailAdded = string.Empty;
    [ObservableProperty] private string _repairDetail = string.Empty;
    [ObservableProperty] private decimal _repairAmount;

    // ── Solicitudes de venta pendientes ───────────────────────────────────────
    public ObservableCollection<RequestDto> PendingRequests { get; } = [];
    [ObservableProperty] private RequestDto? _selectedRequest;
    /// <summary>
    /// Total subtracts the request's advance, so setting or clearing the request must raise Total
    /// and Remaining.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasActiveRequest), nameof(Total), nameof(Remaining))]
    private RequestDto? _activeRequest;
    public bool HasActiveRequest => ActiveRequest is not null;

    // ── Cliente ───────────────────────────────────────────────────────────────
    [ObservableProperty] private string _customerName = string.Empty;
    [ObservableProperty] private string _phone = string.Empty;
    [ObservableProperty] private string _billNumber = string.Empty;
    [ObservableProperty] private string _guideNumber = string.Empty;
    [ObservableProperty] private string _observation = string.Empty;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsNotLoading))]
    private bool _isLoading;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    // ── Totales ───────────────────────────────────────────────────────────────
    private IEnumerable<CartItemViewModel> AllLines => CartItems.Concat(ComboGroups.SelectMany(g => g.Items));
    // De una solicitud de venta se cobra lo que resta: su anticipo ya quedó cobrado en su propio comprobante.
    public decimal Total => AllLines.Sum(l => l.SubTotal) - (ActiveRequest?.Advance ?? 0);
    public decimal TotalPaid => Payments.Sum(p => p.Amount);
    public decimal Remaining => Total - TotalPaid;

    public SaleViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;

        // The same handler serves cart lines and payments: it watches each new item and raises the
        // totals.
        CartItems.CollectionChanged += OnLinesChanged;
        Payments.CollectionChanged += OnLinesChanged;
        // Adding or removing a combo group changes Total, so it refreshes the totals.
        ComboGroups.CollectionChanged += (_, _) => RefreshTotals();
    }

    private void OnLinesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Each added item is watched so that quantity, price or amount edits refresh the totals.
        // Removes and resets carry no NewItems, so an empty array is used instead.
        foreach (INotifyPropertyChanged item in e.NewItems ?? Array.Empty<object>())
            item.PropertyChanged += (_, _) => RefreshTotals();
        RefreshTotals();
    }

    /// <summary>
    /// Total, TotalPaid and Remaining are computed, so their change notifications are raised here
    /// by hand.
    /// </summary>
    private void RefreshTotals()
    {
        OnPropertyChanged(nameof(Total));
        OnPropertyChanged(nameof(TotalPaid));
        OnPropertyChanged(nameof(Remaining));
    }

    // ── Carga ─────────────────────────────────────────────────────────────────
    [RelayCommand]
    private async Task LoadAsync()
    {
        // With no business on the current user, nothing loads and IsLoading is left as it is.
        if (_currentUser.BusinessId is not { } businessId) return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // All four queries start before any is awaited; WhenAll waits for them together, and
            // the awaits that follow only read the finished results.
            var branchesTask = _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            var methodsTask = _mediator.Send(new GetAllPaymentMethodsQuery(businessId));
            var combosTask = _mediator.Send(new GetAllCombosQuery(businessId));
            var repairTask = _mediator.Send(new GetRepairProductIdQuery());
            await Task.WhenAll(branchesTask, methodsTask, combosTask, repairTask);

            _repairProductId = await repairTask;

            PaymentMethods.Clear();
            foreach (var m in await methodsTask) PaymentMethods.Add(m);
            Combos.Clear();
            foreach (var c in await combosTask) Combos.Add(c);

            // Sysadmin vende en cualquier sucursal; el resto solo en las asignadas.
            var prevBranch = SelectedBranch?.Id;
            _suppressBranchReload = true;
            Branches.Clear();
            foreach (var b in await branchesTask)
                if (_currentUser.IsSysAdmin || _currentUser.BranchOfficeIds.Contains(b.Id))
                    Branches.Add(b);
            SelectedBranch = Branches.FirstOrDefault(b => b.Id == prevBranch) ?? Branches.FirstOrDefault();
            _suppressBranchReload = false;
            // Suppression stopped OnSelectedBranchChanged from clearing, so a sale built for
            // another branch is cleared here.
            if (SelectedBranch?.Id != prevBranch) ClearSale();
        }
        catch (Exception ex)
        {
            // On failure, suppression and loading are reset, and branch data is not loaded.
            _suppressBranchReload = false;
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            IsLoading = false;
            return;
        }

        // Runs even when the branch did not change, so stock and pending requests are refreshed;
        // it also resets IsLoading when it finishes.
        await LoadBranchDataAsync();
    }

    partial void OnSelectedBranchChanged(BranchOfficeDto? value)
    {
        if (_suppressBranchReload) return;
        ClearSale();
        // Not awaited; LoadBranchDataAsync catches its own exceptions and shows them in
        // ErrorMessage.
        _ = LoadBranchDataAsync();
    }

    private async Task LoadBranchDataAsync()
    {
        // The previous branch's data is dropped first, so none of it survives a failed load or an
        // empty selection.
        _available = [];
        BranchProducts.Clear();
        PendingRequests.Clear();
        _repairPrice = null;

        if (SelectedBranch is not { } branch)
        {
            ApplyFilter();
            IsLoading = false;
            return;
        }

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var availableTask = _mediator.Send(new GetAvailableProductsQuery(branch.Id));
            var allTask = _mediator.Send(new GetAllBranchProductsQuery(branch.Id));
            var requestsTask = _mediator.Send(new GetPendingVentaRequestsQuery(branch.Id));
            await Task.WhenAll(availableTask, allTask, requestsTask);

            // If the user switched branch during the queries, these results are discarded and the
            // newer load fills the lists; the finally block still runs.
            if (SelectedBranch?.Id != branch.Id) return;

            _available = await availableTask;
            foreach (var p in await allTask) BranchProducts.Add(p);
            foreach (var r in await requestsTask) PendingRequests.Add(r);
            // La reparación se factura con la fila de precio del producto de reparación en la sucursal.
            _repairPrice = _repairProductId is { } repairId ? BranchProducts.FirstOrDefault(p => p.ProductId == repairId) : null;
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs after success and failure alike, so FilteredProducts always matches whatever
            // _available now holds.
            ApplyFilter();
            IsLoading = false;
        }
    }

    // ── Búsqueda y agregado rápido ────────────────────────────────────────────
    partial void OnSearchTextChanged(string value) => ApplyFilter();

    /// <summary>
    /// Example: the search "cab usb" gives the terms "cab" and "usb", and a product stays only if
    /// each term appears in its code, name or category, ignoring case. An empty search gives no
    /// terms, so every available product is listed.
    /// </summary>
    private void ApplyFilter()
    {
        FilteredProducts.Clear();
        var terms = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        foreach (var p in _available)
            if (terms.All(t => p.Code.ToLowerInvariant().Contains(t) || p.Name.ToLowerInvariant().Contains(t)
                               || p.CategoryName.ToLowerInvariant().Contains(t)))
                FilteredProducts.Add(p);
    }

    [RelayCommand]
    private void QuickAdd(AvailableProductDto? product)
    {
        if (product is null) return;

        // Only merges into a plain line with the same price row; request and change lines keep
        // their own quantity and price.
        var line = CartItems.FirstOrDefault(l => l.ProductStatusPriceId == product.ProductStatusPriceId
                                                 && !l.IsFromRequest && !l.IsFromChange);
        if (line is null)
        {
            CartItems.Add(NewLine(product, product.Price));
            return;
        }

        // Example: with MaxStock 3 and a quantity of 3 already, no unit is added and a stock
        // warning is shown.
        if (line.Quantity < line.MaxStock)
            line.Quantity++;
        else
            Warn("Stock insuficiente", $"Solo hay {line.MaxStock} unidades de \"{product.Name}\".");
    }

    [RelayCommand]
    private void RemoveItem(CartItemViewModel? item)
    {
        if (item is null) return;
        CartItems.Remove(item);
        // When the repair line is removed, its stored detail is cleared with it.
        if (item.ProductStatusPriceId == _repairPrice?.ProductStatusPriceId) _repairDetailAdded = string.Empty;
    }

    /// <summary>
    /// Change lines get a minimum price of zero instead of the product's minimum, and their unit
    /// price is the entered difference rather than the catalog price.
    /// </summary>
    private static CartItemViewModel NewLine(AvailableProductDto p, decimal price, bool isFromChange = false) => new()
    {
        ProductStatusPriceId = p.ProductStatusPriceId,
        ProductId = p.ProductId,
        Code = p.Code,
        Name = p.Name,
        StatusName = p.StatusName,
        CatalogPrice = p.Price,
        MinimunPrice = isFromChange ? 0 : p.MinimunPrice,
        UnitPrice = price,
        MaxStock = p.Stock,
        StockQuantity = p.Stock,
        IsFromChange = isFromChange
    };

    // ── Combos ────────────────────────────────────────────────────────────────
    [RelayCommand]
    private void StartCombo()
    {
        if (SelectedCombo is not { } combo) return;

        // Drops any combo that was half set up before starting this one.
        CancelCombo();
        foreach (var item in combo.Items)
        {
            // Un producto fijo del combo llega con su fila de precio; una categoría se resuelve con un producto con stock.
            var row = item.ItemType == "PRODUCTO" ? BranchProducts.FirstOrDefault(p => p.ProductStatusPriceId == item.ReferenceId) : null;
            if (item.ItemType == "PRODUCTO" && row is null)
            {
                CancelCombo();
                Warn("Combo no disponible", $"\"{item.Name}\" no está en esta sucursal.");
                return;
            }

            var resolution = new ComboItemResolution
            {
                ItemType = item.ItemType,
                Name = item.Name,
                Amount = item.Amount,
                ReferenceId = item.ReferenceId,
                FixedProductStatusPriceId = row?.ProductStatusPriceId,
                FixedProductId = row?.ProductId
            };
            if (resolution.IsCategory)
            {
                // Candidates are only products with stock whose category name matches the item's
                // category.
                resolution.SetCategoryProducts(_available.Where(p => p.CategoryName == item.CategoryName).ToList());
                resolution.OnResolutionChanged = () =>
                {
                    // Once a category is resolved, focus moves to the next unresolved category
                    // after it.
                    if (resolution.IsResolved) FocusNextCategory(ComboResolutions.IndexOf(resolution));
                };
            }
            ComboResolutions.Add(resolution);
        }

        ResolvingCombo = combo;
        // Passing -1 makes the search start at index 0, so the first unresolved category gets
        // focus; if there is none, no event is raised.
        FocusNextCategory(-1);
    }

    /// <summary>
    /// Raises the event with the index of the first unresolved category after the given index, or
    /// does nothing if there is none.
    /// </summary>
    private void FocusNextCategory(int after)
    {
        for (var i = after + 1; i < ComboResolutions.Count; i++)
            if (ComboResolutions[i].IsCategory && !ComboResolutions[i].IsResolved)
            {
                _focusNextCategoryRequested?.Invoke(i);
                return;
            }
    }

    [RelayCommand]
    private void ConfirmCombo()
    {
        if (ResolvingCombo is not { } combo) return;

        if (ComboResolutions.Any(r => !r.IsResolved))
        {
            Warn("Combo incompleto", "Seleccione un producto para cada categoría del combo.");
            return;
        }

        // El líder lleva el precio del combo en una línea de una unidad; el resto de las unidades va a precio cero.
        var instanceId = Guid.NewGuid();
        var lines = new List<CartItemViewModel>();
        foreach (var r in ComboResolutions)
        {
            // Fixed items take their price row from BranchProducts; category items use the product
            // picked for that category.
            var product = r.IsProduct
                ? BranchProducts.First(p => p.ProductStatusPriceId == r.ResolvedProductStatusPriceId)
                : r.SelectedProduct!;
            var isLeader = lines.Count == 0;
            if (isLeader) lines.Add(ComboLine(combo, instanceId, product, 1, combo.Price, true));
            var rest = isLeader ? r.Amount - 1 : r.Amount;
            if (rest > 0) lines.Add(ComboLine(combo, instanceId, product, rest, 0, false));
        }

        ComboGroups.Add(new ComboGroupDisplay(combo.Name, instanceId, lines));
        // Resets the setup state now that the combo's lines are in ComboGroups.
        CancelCombo();
    }

    /// <summary>
    /// Only the leader carries the combo's minimum price; the other lines have a minimum of zero.
    /// ComboId and the instance id tie every line to its group.
    /// </summary>
    private static CartItemViewModel ComboLine(ComboDto combo, Guid instanceId, AvailableProductDto p, int quantity, decimal price, bool isLeader) => new()
    {
        ProductStatusPriceId = p.ProductStatusPriceId,
        ProductId = p.ProductId,
        Code = p.Code,
        Name = p.Name,
        StatusName = p.StatusName,
        ComboId = combo.Id,
        ComboInstanceId = instanceId,
        ComboName = combo.Name,
        IsComboLeader = isLeader,
        CatalogPrice = price,
        MinimunPrice = isLeader ? combo.MinimunPrice : 0,
        UnitPrice = price,
        Quantity = quantity,
        MaxStock = p.Stock,
        StockQuantity = p.Stock
    };

    [RelayCommand]
    private void CancelCombo()
    {
        ComboResolutions.Clear();
        ResolvingCombo = null;
    }

    [RelayCommand]
    private void RemoveCombo(ComboGroupDisplay? group)
    {
        // Removing the group removes all of its lines at once.
        if (group is not null) ComboGroups.Remove(group);
    }

    // ── Cambio y reparación ───────────────────────────────────────────────────
    /// <summary>El producto nuevo del cambio (el seleccionado en la lista) entra como línea con la diferencia de precio.</summary>
    [RelayCommand]
    private void AddChange()
    {
        if (ChangeOldProduct is null || SelectedProduct is null)
        {
            Warn("Cambio incompleto", "Seleccione el producto que se devuelve y el producto nuevo en la lista.");
            return;
        }
        // A sale can hold only one change line.
        if (CartItems.Any(l => l.IsFromChange))
        {
            Warn("Cambio", "La venta ya tiene un cambio.");
            return;
        }

        _changeOldPriceId = ChangeOldProduct.ProductStatusPriceId;
        // The returned product's price row is kept before ChangeOldProduct is cleared, and the new
        // product enters with the difference as its unit price.
        CartItems.Add(NewLine(SelectedProduct, ChangePriceDifference, isFromChange: true));
        ChangeOldProduct = null;
        ChangePriceDifference = 0;
    }

    [RelayCommand]
    private void AddRepair()
    {
        if (_repairPrice is null)
        {
            Warn("Reparación", "La sucursal no tiene el producto de reparación.");
            return;
        }
        if (string.IsNullOrWhiteSpace(RepairDetail) || RepairAmount <= 0)
        {
            Warn("Reparación incompleta", "Indique el detalle y el monto de la reparación.");
            return;
        }
        // A sale can hold only one repair; it is found by the repair price row among the cart
        // lines.
        if (CartItems.Any(l => l.ProductStatusPriceId == _repairPrice.ProductStatusPriceId))
        {
            Warn("Reparación", "La venta ya tiene una reparación.");
            return;
        }

        _repairDetailAdded = RepairDetail.Trim();
        // The repair line's price is the entered amount, and a MaxStock of 1 makes any quantity
        // above one fail the stock check in RegisterAsync.
        CartItems.Add(new CartItemViewModel
        {
            ProductStatusPriceId = _repairPrice.ProductStatusPriceId,
            ProductId = _repairPrice.ProductId,
            Code = _repairPrice.Code,
            Name = $"Reparación: {_repairDetailAdded}",
            StatusName = _repairPrice.StatusName,
            CatalogPrice = RepairAmount,
            UnitPrice = RepairAmount,
            MaxStock = 1
        });
        RepairDetail = string.Empty;
        RepairAmount = 0;
    }

    // ── Solicitudes de venta ──────────────────────────────────────────────────
    [RelayCommand]
    private void LoadRequest(RequestDto? request)
    {
        if (request is null) return;

        // The sale is cleared first, so request lines never mix with an earlier cart.
        ClearSale();
        foreach (var d in request.Details)
            CartItems.Add(new CartItemViewModel
            {
                ProductStatusPriceId = d.ProductStatusPriceId,
                ProductId = d.ProductId,
                Code = d.ProductCode,
                Name = d.ProductName,
                StatusName = d.StatusName,
                CatalogPrice = d.PriceUnit,
                UnitPrice = d.PriceUnit,
                Quantity = d.Amount,
                MaxStock = d.Amount,
                IsFromRequest = true
            });
        CustomerName = request.RequesterName;
        Phone = request.Phone;
        Observation = request.Observation;
        // Set last; this raises Total and Remaining with the advance deducted.
        ActiveRequest = request;
    }

    // ── Pagos ─────────────────────────────────────────────────────────────────
    partial void OnSelectedPaymentMethodChanged(PaymentMethodDto? value)
    {
        // Quotas are rebuilt for the new method and the quota choice is cleared.
        Quotas.Clear();
        if (value is { HasQuotas: true })
            foreach (var q in value.Quotas) Quotas.Add(q);
        SelectedQuota = null;
        OnPropertyChanged(nameof(HasQuotas));
        // The amount is prefilled with what is still owed, never negative. Example: Remaining 150
        // gives 150, while an overpayment of 20 gives 0.
        PaymentAmount = Math.Max(Remaining, 0);
    }

    [RelayCommand]
    private void AddPayment()
    {
        if (SelectedPaymentMethod is not { } method)
        {
            Warn("Forma de pago", "Seleccione una forma de pago.");
            return;
        }
        if (PaymentAmount <= 0)
        {
            Warn("Monto inválido", "El monto del pago debe ser mayor que cero.");
            return;
        }

        // Without a chosen quota, the interest and quota count are sent as zero.
        Payments.Add(new PaymentLineViewModel
        {
            TypePaymentId = method.Id,
            MethodName = method.Name,
            Amount = PaymentAmount,
            InterestPercentage = SelectedQuota?.Interest ?? 0,
            QuotaCount = SelectedQuota?.Amount ?? 0
        });
        // Prefills the amount with what remains after this payment.
        PaymentAmount = Math.Max(Remaining, 0);
    }

    [RelayCommand]
    private void RemovePayment(PaymentLineViewModel? payment)
    {
        if (payment is not null) Payments.Remove(payment);
    }

    // ── Registrar ─────────────────────────────────────────────────────────────
    [RelayCommand]
    private async Task RegisterAsync()
    {
        if (SelectedBranch is not { } branch)
        {
            Warn("Sucursal", "Seleccione una sucursal.");
            return;
        }

        var lines = AllLines.ToList();
        // The price and stock checks cover combo lines too; the first failing line stops
        // registration with a warning.
        if (lines.FirstOrDefault(l => l.IsBelowMin) is { } low)
        {
            Warn("Precio bajo el mínimo", $"\"{low.Name}\" tiene un precio menor al mínimo (Q{low.MinimunPrice:N2}).");
            return;
        }
        if (lines.FirstOrDefault(l => l.Quantity > l.MaxStock) is { } over)
        {
            Warn("Stock insuficiente", $"Solo hay {over.MaxStock} unidades de \"{over.Name}\".");
            return;
        }

        // Change and repair lines are only ever in CartItems, never in combo groups.
        var change = CartItems.FirstOrDefault(l => l.IsFromChange);
        var repair = _repairPrice is null ? null : CartItems.FirstOrDefault(l => l.ProductStatusPriceId == _repairPrice.ProductStatusPriceId);
        // Captured before ClearSale, so the success message can still show the amount.
        var total = Total;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // When the sale has no change or repair, empty identifiers and zero amounts are sent
            // in their place.
            await _mediator.Send(new RegisterSaleCommand(
                branch.Id,
                _currentUser.UserId,
                NullIfBlank(CustomerName),
                NullIfBlank(Phone),
                NullIfBlank(BillNumber),
                NullIfBlank(GuideNumber),
                NullIfBlank(Observation),
                total,
                lines.Select(l => new SaleLineInput(l.ProductStatusPriceId, l.ProductId, l.Quantity, l.UnitPrice, l.CatalogPrice, l.ComboId, l.StockQuantity)).ToList(),
                Payments.Select(p => new SalePaymentInput(p.TypePaymentId, p.Amount, p.InterestPercentage, p.QuotaCount)).ToList(),
                change is null
                    ? new SaleChangeInput(Guid.Empty, Guid.Empty, Guid.Empty, 0)
                    : new SaleChangeInput(_changeOldPriceId, change.ProductStatusPriceId, change.ProductId, change.UnitPrice),
                repair is null
                    ? new SaleRepairInput(Guid.Empty, "", 0)
                    : new SaleRepairInput(repair.ProductStatusPriceId, _repairDetailAdded, repair.SubTotal),
                ActiveRequest?.Id));

            // IsLoading stays true here and is reset when LoadBranchDataAsync finishes.
            ClearSale();
            _snackbar.Show(
                "Venta registrada",
                $"La venta por Q{total:N2} fue registrada correctamente.",
                ControlAppearance.Success,
                new SymbolIcon(SymbolRegular.CheckmarkCircle24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // On failure the cart is kept, so the user can correct it and retry.
            IsLoading = false;
            _snackbar.Show(
                "No se pudo registrar la venta",
                ex.InnerException?.Message ?? ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(6));
            return;
        }

        // The reload refreshes stock and pending requests after the sale.
        await LoadBranchDataAsync();
    }

    [RelayCommand]
    private void ClearSale()
    {
        // Leaves the branch, product lists, search text and chosen payment method untouched.
        CancelCombo();
        CartItems.Clear();
        ComboGroups.Clear();
        Payments.Clear();
        CustomerName = Phone = BillNumber = GuideNumber = Observation = string.Empty;
        ChangeOldProduct = null;
        ChangePriceDifference = 0;
        _changeOldPriceId = Guid.Empty;
        RepairDetail = _repairDetailAdded = string.Empty;
        RepairAmount = 0;
        ActiveRequest = null;
        PaymentAmount = 0;
    }

    /// <summary>
    /// Example: a value of "   " becomes null, and " 555 " becomes "555".
    /// </summary>
    private static string? NullIfBlank(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>
    /// Shows every validation warning the same way: a caution snackbar for four seconds.
    /// </summary>
    private void Warn(string title, string message) =>
        _snackbar.Show(title, message, ControlAppearance.Caution, new SymbolIcon(SymbolRegular.Warning24), TimeSpan.FromSeconds(4));
}
