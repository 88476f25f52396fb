/*
 * Backs a dialog that applies an entry ("Entradas"), adjustment ("Ajustes") or exit ("Salidas") of
 * stock to one product for one status. The user picks a status, an operation type and a quantity
 * typed as text. Each change re-raises the derived values through NotifyPropertyChangedFor: stock
 * for the status, label, estimated result, warning and CanExecute. Validation errors stay hidden
 * until a field is edited or an execution is attempted. ExecuteAsync repeats the CanExecute checks
 * and sends an ExecuteStockOperationCommand through the mediator. On success it calls the
 * completion callback; on failure it keeps the error message for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Inventory.ExecuteStockOperation;

namespace SisInventarios.WPF.ViewModels.Inventory;

public partial class StockOperationViewModel : ObservableObject
{
    /// <summary>
    /// Used only by ExecuteAsync to send the stock command.
    /// </summary>
    private readonly IScopedMediator _mediator;
    /// <summary>
    /// Supplies the UserId recorded with each operation.
    /// </summary>
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Invoked only after the mediator send completes without throwing.
    /// </summary>
    private readonly Action _onCompleted;
    /// <summary>
    /// Invoked by the Cancel command.
    /// </summary>
    private readonly Action _onCancelled;

    // ── Propiedades del producto (solo lectura) ───────────────────────────────
    public InventoryProductDto Product { get; }
    /// <summary>
    /// The constructor's auto-selection looks up the selected status in this list.
    /// </summary>
    public IReadOnlyList<ProductStatusDto> AllStatuses { get; }

    // ── Campos observables ────────────────────────────────────────────────────
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CurrentStockForStatus))]
    [NotifyPropertyChangedFor(nameof(OperationLabel))]
    [NotifyPropertyChangedFor(nameof(ResultingStock))]
    [NotifyPropertyChangedFor(nameof(ShowStockWarning))]
    [NotifyPropertyChangedFor(nameof(HasSelectedStatus))]
    [NotifyPropertyChangedFor(nameof(ShowStatusError))]
    [NotifyPropertyChangedFor(nameof(CanExecute))]
    private ProductStatusDto? _selectedStatus;

    /// <summary>
    /// True while a send is in flight; CanExecute and ExecuteAsync both refuse to run while it is
    /// set, so a second click cannot start a parallel send.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(CanExecute))]
    private bool _isLoading;

    // ── Validación (Modo Diferido) ───────────────────────────────────────────
    private bool _quantityTouched;
    /// <summary>
    /// Touched flags start false so an untouched form shows no errors. They are not observable, so
    /// whoever sets them must raise the matching Show*Error change.
    /// </summary>
    private bool _statusTouched;

    /// <summary>
    /// Kept as raw text and parsed after Trim at every use. " 5 " counts as 5, while "0", "-3",
    /// "5.0" or "abc" are invalid.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ResultingStock))]
    [NotifyPropertyChangedFor(nameof(HasQuantityPreview))]
    [NotifyPropertyChangedFor(nameof(ShowStockWarning))]
    [NotifyPropertyChangedFor(nameof(CanExecute))]
    private string _quantity = string.Empty;

    /// <summary>
    /// Holds the message of the last failed send; ExecuteAsync clears it before each attempt.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading => !IsLoading;
    /// <summary>
    /// Clearing a field that was filled in shows this error because the field stays touched.
    /// </summary>
    public bool ShowQuantityError => 
        _quantityTouched && (!int.TryParse(Quantity.Trim(), out int q) || q <= 0);
    public bool ShowStatusError => _statusTouched && SelectedStatus is null;

    /// <summary>
    /// The generated setter only calls this when the value actually changes, so it also runs for
    /// the constructor's auto-selection.
    /// </summary>
    partial void OnSelectedStatusChanged(ProductStatusDto? value)
    {
        _statusTouched = true;
        OnPropertyChanged(nameof(ShowStatusError));
    }

    partial void OnQuantityChanged(string value)
    {
        _quantityTouched = true;
        // Quantity does not list ShowQuantityError among its dependents, so this explicit raise is
        // what refreshes it.
        OnPropertyChanged(nameof(ShowQuantityError));
    }

    /// <summary>
    /// Mirrors the guards in ExecuteAsync. Example: with "Salidas", 10 in stock and quantity "12",
    /// it is false.
    /// </summary>
    public bool CanExecute
    {
        get
        {
            // No se puede ejecutar si está cargando
            if (IsLoading) return false;

            // Debe haber un estado seleccionado
            if (SelectedStatus is null) return false;

            // La cantidad debe parsearse a un entero positivo
            if (!int.TryParse(Quantity.Trim(), out int qty) || qty <= 0) return false;

            // La Salida no puede dejar stock negativo
            if (OperationType == "Salidas" && qty > CurrentStockForStatus) return false;

            return true;
        }
    }

    public bool HasSelectedStatus => SelectedStatus is not null;
    public bool IsEntradas => OperationType == "Entradas";
    public bool IsAjustes => OperationType == "Ajustes";
    public bool IsSalidas => OperationType == "Salidas";

    /// <summary>
    /// True cuando hay una cantidad numérica válida para mostrar el panel de "Resultado estimado".
    /// </summary>
    public bool HasQuantityPreview =>
        int.TryParse(Quantity.Trim(), out int q) && q > 0;

    /// <summary>
    /// Stock resultante estimado según el tipo de operación y la cantidad ingresada.
    /// Entradas = actual + q, Ajustes = q, Salidas = max(0, actual − q).
    /// </summary>
    public int ResultingStock
    {
        get
        {
            // An invalid or non-positive quantity leaves the preview at the current stock.
            int current = CurrentStockForStatus;
            if (!int.TryParse(Quantity.Trim(), out int q) || q <= 0) return current;
            // Any type string other than the three known ones leaves the stock unchanged.
            return OperationType switch
            {
                "Entradas" => current + q,
                "Ajustes" => q,
                "Salidas" => System.Math.Max(0, current - q),
                _ => current
            };
        }
    }

    /// <summary>
    /// True cuando la operación es Salidas y la cantidad supera el stock disponible del estado.
    /// </summary>
    public bool ShowStockWarning
    {
        get
        {
            if (OperationType != "Salidas") return false;
            if (!int.TryParse(Quantity.Trim(), out int q) || q <= 0) return false;
            return q > CurrentStockForStatus;
        }
    }

    /// <summary>
    /// Without a selected status this is the product total. A selected status with no detail row
    /// gives 0, so "Salidas" is blocked for it while the other types can still run.
    /// </summary>
    public int CurrentStockForStatus =>
        SelectedStatus is null
            ? Product.TotalAmount
            : Product.StatusDetails.FirstOrDefault(d => d.ProductStatusId == SelectedStatus.Id)?.Amount ?? 0;

    public string OperationLabel
    {
        get
        {
            int stock = CurrentStockForStatus;
            // Shown when no status is selected yet.
            string statusName = SelectedStatus?.Name ?? "todos los estados";
            return OperationType switch
            {
                "Entradas" => $"Se SUMARÁN al stock de \"{statusName}\" (actual: {stock})",
                "Ajustes" => $"El stock de \"{statusName}\" se REEMPLAZARÁ (actual: {stock})",
                "Salidas" => $"Se RESTARÁN del stock de \"{statusName}\" (actual: {stock})",
                _ => string.Empty
            };
        }
    }

    // ── Tipo de operación para los ToggleButtons ─────────────────────────────
    // (observable para que RadioButton.IsChecked se actualice correctamente)
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OperationLabel))]
    [NotifyPropertyChangedFor(nameof(CurrentStockForStatus))]
    [NotifyPropertyChangedFor(nameof(ResultingStock))]
    [NotifyPropertyChangedFor(nameof(ShowStockWarning))]
    [NotifyPropertyChangedFor(nameof(IsEntradas))]
    [NotifyPropertyChangedFor(nameof(IsAjustes))]
    [NotifyPropertyChangedFor(nameof(IsSalidas))]
    [NotifyPropertyChangedFor(nameof(CanExecute))]
    private string _operationType = "Entradas";

    // ── Constructor ───────────────────────────────────────────────────────────
    public StockOperationViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser,
        InventoryProductDto product,
        IReadOnlyList<ProductStatusDto> allStatuses,
        Action onCompleted,
        Action onCancelled)
    {
        _mediator = mediator;
        _currentUser = currentUser;
        _onCompleted = onCompleted;
        _onCancelled = onCancelled;
        Product = product;
        AllStatuses = allStatuses;

        // Autoseleccionar si solo hay un estado
        if (product.StatusDetails.Count == 1)
        {
            // Exactly one detail row means there is only one status to pick.
            var detail = product.StatusDetails[0];
            // If that id is not in allStatuses, the status stays null and no change handler runs.
            SelectedStatus = allStatuses.FirstOrDefault(s => s.Id == detail.ProductStatusId);
        }
    }

    // ── Comandos ──────────────────────────────────────────────────────────────
    [RelayCommand]
    private void SetOperationType(string type) => OperationType = type;

    [RelayCommand]
    private async Task ExecuteAsync()
    {
        // Validación manual al intentar ejecutar
        _quantityTouched = true;
        _statusTouched = true;
        // Raised by hand because the touched flags are not observable. After this an attempt with
        // empty fields shows both errors.
        OnPropertyChanged(nameof(ShowQuantityError));
        OnPropertyChanged(nameof(ShowStatusError));

        // The generated command has no can-execute check of its own, so these guards repeat
        // CanExecute before anything is sent.
        if (SelectedStatus is null)
        {
            return;
        }

        if (!int.TryParse(Quantity.Trim(), out int qty) || qty <= 0 || IsLoading)
        {
            return;
        }

        // No se ejecuta si Salidas supera el stock disponible
        if (OperationType == "Salidas" && qty > CurrentStockForStatus)
        {
            return;
        }

        // Setting IsLoading here also makes CanExecute false for the whole send.
        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // The branch office and product ids come from the DTO; the status comes from the
            // current selection.
            var command = new ExecuteStockOperationCommand(
                Product.BranchOfficeId,
                Product.ProductId,
                SelectedStatus.Id,
                OperationType,
                qty,
                _currentUser.UserId);

            await _mediator.Send(command);
            // Reached only when Send did not throw.
            _onCompleted();
        }
        catch (Exception ex)
        {
            // Prefers the inner exception's message when there is one.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs on success or failure, so the form can be retried after an error.
            IsLoading = false;
        }
    }

    /// <summary>
    /// Leaves all state untouched and only hands control back through the callback.
    /// </summary>
    [RelayCommand]
    private void Cancel() => _onCancelled();

}
