/*
 * Drives the stock request screen in two modes. "Mis Solicitudes" (IsAdminMode false) lists the
 * requests whose destination or origin is one of the user's branch offices and lets the user build
 * a new request with a cart of products (optionally a sale request with customer data and an
 * advance), send the requests assigned to the user's branch, receive the ones sent to it and cancel
 * the ones not yet sent. "Administrar Solicitudes" (IsAdminMode true) lists every request of the
 * business and assigns an origin branch to the ones that have none, showing the stock comparison of
 * the chosen origin first. The mode is set by the shell after construction, so loading starts from
 * the view (LoadCommand on Loaded). What a request still allows is read from its dates and branch
 * ids: no origin yet → assign; origin but not sent → send; sent → receive; closed → nothing.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.PaymentMethods.GetAllPaymentMethods;
using SisInventarios.Application.UseCases.Requests.AssignRequest;
using SisInventarios.Application.UseCases.Requests.CancelRequest;
using SisInventarios.Application.UseCases.Requests.CreateRequest;
using SisInventarios.Application.UseCases.Requests.GetAllRequests;
using SisInventarios.Application.UseCases.Requests.GetConsolidatedProducts;
using SisInventarios.Application.UseCases.Requests.ReceiveRequest;
using SisInventarios.Application.UseCases.Requests.SendRequest;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Requests;

public partial class RequestListViewModel : ObservableObject
{
    /// <summary>
    /// The mediator carries every query and command, and the snackbar reports results. The current
    /// user supplies the business, user id, branch ids and sysadmin flag used by the filters and
    /// commands.
    /// </summary>
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// All requests of the business from the last load. RequestsView filters them by mode and
    /// search text.
    /// </summary>
    private readonly ObservableCollection<RequestDto> _source = [];
    /// <summary>
    /// Rows of the consolidated products query, offered in the new-request panel through
    /// AvailableProductsView.
    /// </summary>
    private readonly ObservableCollection<AvailableProductDto> _products = [];
    /// <summary>
    /// Every branch of the business, kept so Assign can list origin candidates without another
    /// query.
    /// </summary>
    private readonly List<BranchOfficeDto> _allBranches = [];

    public ListCollectionView RequestsView { get; }
    public ListCollectionView AvailableProductsView { get; }

    public ObservableCollection<BranchOfficeDto> DestinationBranches { get; } = [];
    public ObservableCollection<BranchOfficeDto> OriginBranches { get; } = [];
    public ObservableCollection<PaymentMethodDto> PaymentMethods { get; } = [];
    /// <summary>
    /// Adds and removes raise CollectionChanged. Edits inside a line are reported by the handler
    /// each item gets in QuickAddCreate.
    /// </summary>
    public ObservableCollection<RequestCartItemViewModel> CartItems { get; } = [];
    public ObservableCollection<StockComparisonDto> StockComparison { get; } = [];

    // ── Estado general ────────────────────────────────────────────────────
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Title))]
    [NotifyPropertyChangedFor(nameof(CanCreate))]
    private bool _isAdminMode;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty] private string _searchText = string.Empty;
    [ObservableProperty] private RequestDto? _selectedRequest;

    /// <summary>
    /// The create, assign and send flags all feed IsListVisible, which is true only when none of
    /// them is set.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isCreateVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isAssignVisible;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsListVisible))]
    private bool _isSendVisible;

    // ── Nueva solicitud ───────────────────────────────────────────────────
    [ObservableProperty] private string _productSearchText = string.Empty;
    [ObservableProperty] private BranchOfficeDto? _selectedDestinationBranch;
    [ObservableProperty] private bool _isSale;
    [ObservableProperty] private string? _customerName;
    [ObservableProperty] private string? _customerPhone;
    [ObservableProperty] private string? _customerAddress;
    [ObservableProperty] private string? _observation;
    /// <summary>
    /// Sent only for sale requests. ValidateNewRequest keeps it between 0 and the cart total.
    /// </summary>
    [ObservableProperty] private decimal _advance;
    [ObservableProperty] private PaymentMethodDto? _selectedPaymentMethod;

    // ── Asignar origen / enviar ───────────────────────────────────────────
    [ObservableProperty] private RequestDto? _actionRequest;
    [ObservableProperty] private BranchOfficeDto? _selectedOriginBranch;
    [ObservableProperty] private string? _actionObservation;
    [ObservableProperty] private string? _sendGuide;

    /// <summary>
    /// Becomes true only after the comparison for the selected origin has arrived, so
    /// HasInsufficientStock stays false while nothing is shown.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasInsufficientStock))]
    private bool _stockChecked;

    public bool IsListVisible   => !IsCreateVisible && !IsAssignVisible && !IsSendVisible;
    public bool IsNotLoading    => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool CanCreate       => !IsAdminMode;
    public string Title         => IsAdminMode ? "Administrar Solicitudes" : "Mis Solicitudes";
    public decimal CartTotal    => CartItems.Sum(i => i.SubTotal);
    /// <summary>
    /// True when at least one compared row lacks stock. ConfirmAssignAsync does not check it, so it
    /// only informs the user.
    /// </summary>
    public bool HasInsufficientStock => StockChecked && StockComparison.Any(s => s.IsInsufficient);

    public RequestListViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;

        RequestsView = new ListCollectionView(_source) { Filter = RequestFilterPredicate };
        AvailableProductsView = new ListCollectionView(_products) { Filter = ProductFilterPredicate };
        // Adding or removing cart lines refreshes the total.
        CartItems.CollectionChanged += (_, _) => OnPropertyChanged(nameof(CartTotal));
    }

    // ── Filtros ───────────────────────────────────────────────────────────

    private bool IsMyBranch(Guid? branchId)
        => _currentUser.IsSysAdmin || (branchId is Guid id && _currentUser.BranchOfficeIds.Contains(id));

    private bool RequestFilterPredicate(object obj)
    {
        if (obj is not RequestDto r) return false;
        // Mis Solicitudes: solo las de las sucursales del usuario (destino u origen).
        if (!IsAdminMode && !IsMyBranch(r.DestinationBranchId) && !IsMyBranch(r.OriginBranchId)) return false;
        // The search covers destination, origin, requester, state and deposit user, and every term
        // must appear in that text. Sysadmins pass IsMyBranch for any id, so they see all requests
        // in both modes.
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        var terms = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var text = $"{r.DestinationBranch} {r.OriginBranch} {r.RequesterName} {r.CurrentState} {r.UserDeposit}".ToLowerInvariant();
        return terms.All(text.Contains);
    }

    private bool ProductFilterPredicate(object obj)
    {
        if (obj is not AvailableProductDto p) return false;
        if (string.IsNullOrWhiteSpace(ProductSearchText)) return true;
        // Product search works the same way over code, name, category and status, so a status name
        // narrows the list too.
        var terms = ProductSearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var text = $"{p.Code} {p.Name} {p.CategoryName} {p.StatusName}".ToLowerInvariant();
        return terms.All(text.Contains);
    }

    partial void OnSearchTextChanged(string value) => RequestsView.Refresh();
    partial void OnProductSearchTextChanged(string value) => AvailableProductsView.Refresh();
    /// <summary>
    /// The predicate reads IsAdminMode, so the list is refiltered when the shell sets the mode.
    /// </summary>
    partial void OnIsAdminModeChanged(bool value) => RequestsView.Refresh();

    // ── Carga ─────────────────────────────────────────────────────────────

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // With no business the method stops, and finally still resets IsLoading.
            if (_currentUser.BusinessId is not Guid businessId) return;

            var requests = await _mediator.Send(new GetAllRequestsQuery(businessId));
            _source.Clear();
            foreach (var r in requests) _source.Add(r);

            var branches = await _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            _allBranches.Clear();
            _allBranches.AddRange(branches);

            // Admin mode needs only requests and branches. Destinations, products and payment
            // methods are loaded only for building new requests.
            if (!IsAdminMode)
            {
                var previous = SelectedDestinationBranch?.Id;
                DestinationBranches.Clear();
                // Destination choices are limited to the user's branches, or all branches for a
                // sysadmin. The earlier choice is kept when it is still listed.
                foreach (var b in branches.Where(b => IsMyBranch(b.Id))) DestinationBranches.Add(b);
                SelectedDestinationBranch = DestinationBranches.FirstOrDefault(b => b.Id == previous)
                                            ?? DestinationBranches.FirstOrDefault();

                var products = await _mediator.Send(new GetConsolidatedProductsQuery(businessId));
                _products.Clear();
                foreach (var p in products) _products.Add(p);

                var methods = await _mediator.Send(new GetAllPaymentMethodsQuery(businessId));
                PaymentMethods.Clear();
                foreach (var m in methods) PaymentMethods.Add(m);
            }
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    // ── Nueva solicitud con carrito ───────────────────────────────────────

    [RelayCommand]
    private void NewRequest()
    {
        ErrorMessage    = string.Empty;
        IsCreateVisible = true;
    }

    /// <summary>
    /// Double-click on a product: adds it to the cart (one more unit when it is already there) and
    /// opens the new-request panel.
    /// </summary>
    [RelayCommand]
    private void QuickAddCreate(AvailableProductDto? product)
    {
        // Admin mode cannot build requests, so a double-click there does nothing.
        if (product is null || IsAdminMode) return;
        // Lines are keyed by status price id, so the same product in two statuses makes two
        // separate lines.
        var existing = CartItems.FirstOrDefault(i => i.ProductStatusPriceId == product.ProductStatusPriceId);
        if (existing is not null)
            existing.Quantity++;
        else
        {
            // UnitPrice starts at the catalog price. MinimumPrice is the floor ValidateNewRequest
            // checks, and MaxStock carries the stock the query reported.
            var item = new RequestCartItemViewModel
            {
                ProductStatusPriceId = product.ProductStatusPriceId,
                ProductId    = product.ProductId,
                Code         = product.Code,
                Name         = product.Name,
                StatusName   = product.StatusName,
                UnitPrice    = product.Price,
                CatalogPrice = product.Price,
                MinimumPrice = product.MinimunPrice,
                MaxStock     = product.Stock,
            };
            // Edits inside an item, such as quantity or price, refresh the cart total.
            item.PropertyChanged += (_, _) => OnPropertyChanged(nameof(CartTotal));
            CartItems.Add(item);
        }
        // Raising a quantity changes a line rather than the collection, so the total is raised
        // here explicitly.
        OnPropertyChanged(nameof(CartTotal));
        IsCreateVisible = true;
    }

    [RelayCommand]
    private void RemoveCartItem(RequestCartItemViewModel? item)
    {
        // A null item is ignored. Removal raises CollectionChanged, which updates CartTotal.
        if (item is not null) CartItems.Remove(item);
    }

    [RelayCommand]
    private async Task CreateAsync()
    {
        // Validation returns the first problem found, or an empty string when there is none.
        // Storing it in ErrorMessage both shows the message and sets HasErrorMessage.
        ErrorMessage = ValidateNewRequest();
        if (HasErrorMessage) return;

        IsLoading = true;
        try
        {
            var lines = CartItems
                .Select(i => new RequestLineInput(i.ProductStatusPriceId, i.ProductId, i.Quantity, i.UnitPrice))
                .ToList();
            // A non-sale request sends no advance, even one typed before IsSale was unchecked.
            var advance = IsSale ? Advance : 0m;
            // A payment line is built only for a positive advance with a chosen method; otherwise
            // payments is null.
            var payments = advance > 0 && SelectedPaymentMethod is not null
                ? new List<SalePaymentInput> { new(SelectedPaymentMethod.Id, advance, 0m, 0) }
                : null;

            // The destination cannot be null here because validation checked it. Customer fields
            // are sent only for sales, and a blank observation becomes null.
            await _mediator.Send(new CreateRequestCommand(
                SelectedDestinationBranch!.Id, _currentUser.UserId, IsSale,
                IsSale ? CustomerName?.Trim() : null,
                IsSale ? CustomerPhone?.Trim() : null,
                IsSale ? CustomerAddress?.Trim() : null,
                string.IsNullOrWhiteSpace(Observation) ? null : Observation.Trim(),
                CartTotal, advance, lines, payments));

            // The form is cleared and the list reloaded only after the command returned. On
            // failure the cart stays for another attempt.
            ClearNewRequest();
            IsCreateVisible = false;
            await LoadAsync();
            _snackbar.Show("Solicitud creada", "La solicitud fue registrada correctamente.",
                ControlAppearance.Success, new SymbolIcon(SymbolRegular.CheckmarkCircle24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    private string ValidateNewRequest()
    {
        if (SelectedDestinationBranch is null) return "Seleccione la sucursal de destino.";
        if (CartItems.Count == 0) return "Agregue al menos un producto a la solicitud.";
        // Checks run in order and stop at the first failure, so an empty cart is reported before
        // any quantity or price check.
        if (CartItems.FirstOrDefault(i => i.Quantity <= 0) is { } noQty)
            return $"La cantidad de \"{noQty.Name}\" debe ser mayor a cero.";
        // A line with UnitPrice 45 and MinimumPrice 50 fails, with the minimum shown to two
        // decimals.
        if (CartItems.FirstOrDefault(i => i.UnitPrice < i.MinimumPrice) is { } lowPrice)
            return $"El precio de \"{lowPrice.Name}\" es menor al mínimo (Q{lowPrice.MinimumPrice:N2}).";
        if (!IsSale) return string.Empty;
        if (string.IsNullOrWhiteSpace(CustomerName)) return "Ingrese el nombre del cliente.";
        // For a cart total of 500, an advance from 0 to 500 passes and 600 fails.
        if (Advance < 0 || Advance > CartTotal) return "El anticipo debe estar entre 0 y el total.";
        // A zero advance needs no payment method.
        if (Advance > 0 && SelectedPaymentMethod is null) return "Seleccione la forma de pago del anticipo.";
        return string.Empty;
    }

    private void ClearNewRequest()
    {
        CartItems.Clear();
        IsSale = false;
        // The chained assignment sets all four text fields to null.
        CustomerName = CustomerPhone = CustomerAddress = Observation = null;
        Advance = 0;
        SelectedPaymentMethod = null;
    }

    [RelayCommand]
    private void CancelCreate()
    {
        ErrorMessage    = string.Empty;
        // Closing the panel keeps the cart and customer data. They are cleared only after a
        // successful create.
        IsCreateVisible = false;
    }

    // ── Asignar origen (administración) ───────────────────────────────────

    private bool CanAssign(RequestDto? r)
        => IsAdminMode && r is not null && r.CloseDate is null && r.OriginBranchId is null;

    /// <summary>
    /// CanExecute receives the row as its parameter, so a row's button is enabled only in admin
    /// mode while its request is open and has no origin.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanAssign))]
    private void Assign(RequestDto? request)
    {
        if (request is null) return;
        ActionRequest     = request;
        ActionObservation = null;
        StockComparison.Clear();
        StockChecked = false;
        OriginBranches.Clear();
        // The destination branch is left out as an origin candidate.
        foreach (var b in _allBranches.Where(b => b.Id != request.DestinationBranchId)) OriginBranches.Add(b);
        // Setting null runs OnSelectedOriginBranchChanged, which clears the comparison and returns
        // early.
        SelectedOriginBranch = null;
        ErrorMessage    = string.Empty;
        IsAssignVisible = true;
    }

    /// <summary>
    /// The handler is async void and no caller can see its exceptions, so errors are caught inside
    /// and shown as ErrorMessage.
    /// </summary>
    async partial void OnSelectedOriginBranchChanged(BranchOfficeDto? value)
    {
        StockComparison.Clear();
        StockChecked = false;
        // A comparison is fetched only while the assign panel is open. CloseActionPanels hides the
        // panel before clearing the branch, so that change only clears.
        if (value is null || ActionRequest is null || !IsAssignVisible) return;
        try
        {
            var rows = await _mediator.Send(new GetStockComparisonQuery(ActionRequest.Id, value.Id));
            // The user may have chosen another branch meanwhile; only the last choice is shown.
            if (SelectedOriginBranch?.Id != value.Id) return;
            foreach (var row in rows) StockComparison.Add(row);
            StockChecked = true;
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
    }

    [RelayCommand]
    private async Task ConfirmAssignAsync()
    {
        if (ActionRequest is null) return;
        // Without an origin, the message is shown and nothing is sent.
        if (SelectedOriginBranch is null) { ErrorMessage = "Seleccione la sucursal de origen."; return; }

        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            await _mediator.Send(new AssignRequestCommand(
                ActionRequest.Id, SelectedOriginBranch.Id, _currentUser.UserId,
                string.IsNullOrWhiteSpace(ActionObservation) ? null : ActionObservation.Trim()));
            // The name is read before CloseActionPanels sets SelectedOriginBranch to null, because
            // the snackbar needs it.
            var origin = SelectedOriginBranch.Name;
            CloseActionPanels();
            // Reloading brings back the dates and branch ids that decide which actions each
            // request allows next.
            await LoadAsync();
            _snackbar.Show("Solicitud asignada", $"La solicitud fue asignada a \"{origin}\".",
                ControlAppearance.Success, new SymbolIcon(SymbolRegular.CheckmarkCircle24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    // ── Enviar (sucursal de origen) ───────────────────────────────────────

    private bool CanSend(RequestDto? r)
        => !IsAdminMode && r is not null && r.CloseDate is null && r.OriginBranchId is not null
           && r.SendDate is null && IsMyBranch(r.OriginBranchId);

    /// <summary>
    /// Only users of the assigned origin branch can send, and only outside admin mode; once sent,
    /// the request moves on to CanReceive at the destination.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanSend))]
    private void Send(RequestDto? request)
    {
        if (request is null) return;
        ActionRequest     = request;
        SendGuide         = null;
        ActionObservation = null;
        ErrorMessage  = string.Empty;
        IsSendVisible = true;
    }

    [RelayCommand]
    private async Task ConfirmSendAsync()
    {
        if (ActionRequest is null) return;
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // A blank guide or observation is sent as null.
            await _mediator.Send(new SendRequestCommand(
                ActionRequest.Id, _currentUser.UserId,
                string.IsNullOrWhiteSpace(SendGuide) ? null : SendGuide.Trim(),
                string.IsNullOrWhiteSpace(ActionObservation) ? null : ActionObservation.Trim()));
            CloseActionPanels();
            await LoadAsync();
            _snackbar.Show("Solicitud enviada", "El stock salió de la sucursal de origen.",
                ControlAppearance.Success, new SymbolIcon(SymbolRegular.CheckmarkCircle24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex) { ErrorMessage = ex.InnerException?.Message ?? ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private void CloseActionPanels()
    {
        // Shared by the assign and send panels. Clearing ActionRequest means a later confirm finds
        // no request and returns.
        IsAssignVisible = false;
        IsSendVisible   = false;
        ActionRequest   = null;
        SelectedOriginBranch = null;
    }

    // ── Recibir (sucursal de destino) ─────────────────────────────────────

    private bool CanReceive(RequestDto? r)
        => !IsAdminMode && r is not null && r.CloseDate is null && r.SendDate is not null
           && IsMyBranch(r.DestinationBranchId);

    /// <summary>
    /// Receiving belongs to the destination branch once the request has a send date and is still
    /// open.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanReceive))]
    private async Task ReceiveAsync(RequestDto? request)
    {
        if (request is null) return;
        var confirm = new Wpf.Ui.Controls.MessageBox
        {
            Title             = "Recibir solicitud",
            Content           = $"¿Confirmar la recepción de la solicitud de \"{request.OriginBranch}\"?\n\nEl stock ingresará a \"{request.DestinationBranch}\".",
            PrimaryButtonText = "Recibir",
            CloseButtonText   = "Cancelar",
        };
        // Closing the dialog or pressing Cancel returns without changes.
        if (await confirm.ShowDialogAsync() != MessageBoxResult.Primary) return;

        try
        {
            // No panel is open here, so errors go to a snackbar instead of ErrorMessage, and
            // IsLoading is not set.
            await _mediator.Send(new ReceiveRequestCommand(request.Id, _currentUser.UserId));
            await LoadAsync();
            _snackbar.Show("Solicitud recibida", "El stock ingresó a la sucursal de destino.",
                ControlAppearance.Success, new SymbolIcon(SymbolRegular.CheckmarkCircle24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            _snackbar.Show("Error al recibir", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }

    // ── Anular ────────────────────────────────────────────────────────────

    private bool CanCancel(RequestDto? r)
        => r is not null && r.CloseDate is null && r.SendDate is null
           && (IsAdminMode || IsMyBranch(r.DestinationBranchId));

    /// <summary>
    /// Cancelling is possible until the request is sent. Outside admin mode it is limited to
    /// requests whose destination is one of the user's branches.
    /// </summary>
    [RelayCommand(CanExecute = nameof(CanCancel))]
    private async Task AnnulAsync(RequestDto? request)
    {
        if (request is null) return;
        // A sale request with an advance asks whether the advance is refunded.
        var hasAdvance = request.IsSale && request.Advance > 0;
        var confirm = new Wpf.Ui.Controls.MessageBox
        {
            Title               = "Anular solicitud",
            Content             = hasAdvance
                ? $"¿Anular la solicitud de \"{request.RequesterName}\"?\n\nTiene un anticipo de Q{request.Advance:N2}."
                : $"¿Anular la solicitud para \"{request.DestinationBranch}\"?",
            PrimaryButtonText   = hasAdvance ? "Anular y devolver anticipo" : "Anular",
            SecondaryButtonText = hasAdvance ? "Anular sin devolución" : string.Empty,
            CloseButtonText     = "Cancelar",
        };
        var result = await confirm.ShowDialogAsync();
        // Primary always proceeds. Secondary proceeds only when there is an advance, since that
        // button has no text otherwise. Anything else stops here.
        if (result != MessageBoxResult.Primary && !(hasAdvance && result == MessageBoxResult.Secondary)) return;

        try
        {
            // Refund is true only for "Anular y devolver anticipo". An advance of 100 answered
            // with Secondary is cancelled without a refund.
            await _mediator.Send(new CancelRequestCommand(request.Id, _currentUser.UserId,
                Refund: hasAdvance && result == MessageBoxResult.Primary));
            await LoadAsync();
            _snackbar.Show("Solicitud anulada", "La solicitud fue anulada.",
                ControlAppearance.Caution, new SymbolIcon(SymbolRegular.Info24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // The failure snackbar shows the exception's own message, not the inner one.
            _snackbar.Show("Error al anular", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }
}
