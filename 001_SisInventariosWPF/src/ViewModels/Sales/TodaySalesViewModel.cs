/*
 * Lists the current day's sales of one branch office and lets permitted users void a sale.
 * LoadBranchesAsync fills Branches with the offices the current user may see and picks one. Every
 * change of SelectedBranch starts LoadSalesAsync, which replaces Sales with that branch's sales
 * for the day. Both loads share IsLoading and ErrorMessage. Replacing Sales raises no notification
 * for TotalSales or IsEmpty, so RefreshTotals must run after each reload. CancelAsync asks for
 * confirmation, sends the cancel command and then reloads the list.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Sales.CancelSale;
using SisInventarios.Application.UseCases.Sales.GetTodaySales;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Sales;

public partial class TodaySalesViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    public ObservableCollection<BranchOfficeDto> Branches { get; } = [];
    public ObservableCollection<TodaySaleDto> Sales { get; } = [];

    [ObservableProperty] private BranchOfficeDto? _selectedBranch;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// Depends on Sales.Count, whose changes raise no notification for this property, so
    /// RefreshTotals announces it after each reload.
    /// </summary>
    public bool IsEmpty => !IsLoading && Sales.Count == 0;
    /// <summary>
    /// Sum of the listed totals. For example, sales of 10.50 and 4.25 give 14.75, and an empty list
    /// gives 0.
    /// </summary>
    public decimal TotalSales => Sales.Sum(s => s.Total);

    /// <summary>Anular ventas: sysadmin o rol con permiso de eliminar ventas.</summary>
    public bool CanCancel => _currentUser.IsSysAdmin || _currentUser.CanDeleteSales;

    public TodaySalesViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
    }

    /// <summary>
    /// The load starts without being awaited, and its own catch writes any error to ErrorMessage.
    /// </summary>
    partial void OnSelectedBranchChanged(BranchOfficeDto? value) => _ = LoadSalesAsync();

    [RelayCommand]
    private async Task LoadBranchesAsync()
    {
        // Without a business id nothing is queried, and both lists keep their current contents.
        if (_currentUser.BusinessId is not { } businessId) return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var branches = await _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            var prev = SelectedBranch?.Id;

            // Con permiso de ver ventas de todas las sucursales (o sysadmin) se listan todas; si no, las asignadas.
            Branches.Clear();
            foreach (var b in branches)
                if (_currentUser.IsSysAdmin || _currentUser.CanViewSalesBranch || _currentUser.BranchOfficeIds.Contains(b.Id))
                    Branches.Add(b);

            // Keeps the earlier branch if it is still visible, else takes the first one. With no
            // visible branch the selection becomes null, and OnSelectedBranchChanged then clears
            // Sales.
            SelectedBranch = Branches.FirstOrDefault(b => b.Id == prev) ?? Branches.FirstOrDefault();
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when there is one, else the outer one.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private async Task LoadSalesAsync()
    {
        // With no branch selected, the list is emptied and the derived totals are refreshed so the
        // view shows the empty state.
        if (SelectedBranch is not { } branch)
        {
            Sales.Clear();
            RefreshTotals();
            return;
        }

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var sales = await _mediator.Send(new GetTodaySalesQuery(branch.Id));
            // If the selection changed while the query ran, these results belong to the old branch
            // and are dropped, leaving the newer load to fill the list. The finally block still
            // clears IsLoading and refreshes the totals.
            if (SelectedBranch?.Id != branch.Id) return;

            Sales.Clear();
            foreach (var s in sales) Sales.Add(s);
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
            RefreshTotals();
        }
    }

    private void RefreshTotals()
    {
        OnPropertyChanged(nameof(TotalSales));
        OnPropertyChanged(nameof(IsEmpty));
    }

    [RelayCommand]
    private async Task CancelAsync(TodaySaleDto? sale)
    {
        // CanCancel is checked here too, so the command does nothing for a user without the
        // permission even when it is invoked.
        if (sale is null || !CanCancel) return;

        var dialog = new MessageBox
        {
            Title             = "Anular venta",
            Content           = $"¿Anular la venta {sale.BillNumber} de \"{sale.CustomerName}\" por Q{sale.Total:N2}?\n\nEl stock de sus productos vuelve a la sucursal.",
            PrimaryButtonText = "Anular",
            CloseButtonText   = "Cancelar"
        };

        // Any result other than the primary button, including closing the dialog, leaves the sale
        // untouched.
        if (await dialog.ShowDialogAsync() != MessageBoxResult.Primary) return;

        try
        {
            await _mediator.Send(new CancelSaleCommand(sale.BillId, _currentUser.UserId));
            // Reloads the selected branch after voiding. Failures of this reload are caught inside
            // LoadSalesAsync and do not reach the catch below.
            await LoadSalesAsync();
            _snackbar.Show(
                "Venta anulada",
                $"La venta {sale.BillNumber} fue anulada correctamente.",
                ControlAppearance.Caution,
                new SymbolIcon(SymbolRegular.Delete24),
                TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // Errors from voiding go to a snackbar, not to ErrorMessage.
            _snackbar.Show(
                "Error al anular",
                ex.InnerException?.Message ?? ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24),
                TimeSpan.FromSeconds(4));
        }
    }
}
