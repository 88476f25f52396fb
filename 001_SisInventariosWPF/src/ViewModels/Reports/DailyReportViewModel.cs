/*
 * Shows the sales report of one branch office for a single day or a whole month. LoadAsync fills
 * the branch list and then loads the report. Changing the branch, period or date reloads the
 * report through the partial change hooks, and _suppressReload mutes those hooks while LoadAsync
 * rebuilds the list. LoadReportAsync turns the chosen date into a from–to range, asks for the
 * report and builds the payment bars. Each bar shows a payment method's share of the period total.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.DTOs.Reports;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Reports.DailyReport;

namespace SisInventarios.WPF.ViewModels.Reports;

public partial class DailyReportViewModel : ObservableObject
{
    /// <summary>
    /// Colors are given by position in the payment list sorted by total, and they repeat after the
    /// eighth method.
    /// </summary>
    private static readonly string[] BarColors = ["#107C10", "#0067C0", "#CA5010", "#8E44AD", "#038387", "#B1380B", "#D4A017", "#525252"];

    private readonly IScopedMediator _mediator;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Set while LoadAsync rebuilds Branches and sets SelectedBranch, so those changes do not start
    /// a report load of their own before LoadAsync calls LoadReportAsync.
    /// </summary>
    private bool _suppressReload;

    public ObservableCollection<BranchOfficeDto> Branches { get; } = [];
    public IReadOnlyList<string> Periods { get; } = ["Diario", "Mensual"];

    [ObservableProperty] private BranchOfficeDto? _selectedBranch;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsMonthly))]
    private string _selectedPeriod = "Diario";
    [ObservableProperty] private DateTime _selectedDate = DateTime.Today;

    public bool IsMonthly => SelectedPeriod == "Mensual";

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasReport))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(PeriodLabel))]
    private DailyReportDto? _report;

    public ObservableCollection<PaymentBarItem> PaymentBars { get; } = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    private bool _isLoading;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool HasReport => Report is not null;
    /// <summary>
    /// Empty means a report arrived with no sales. While loading, or when there is no report,
    /// neither the empty state nor the report counts as shown.
    /// </summary>
    public bool IsEmpty => !IsLoading && Report is { Sales.Count: 0 };

    /// <summary>
    /// A one-day range shows the branch and a single date. A monthly range shows the branch with
    /// the first and last day joined by "al".
    /// </summary>
    public string PeriodLabel => Report is null
        ? string.Empty
        : Report.From.Date == Report.To.Date
            ? $"{Report.BranchName} — {Report.From:dd/MM/yyyy}"
            : $"{Report.BranchName} — {Report.From:dd/MM/yyyy} al {Report.To:dd/MM/yyyy}";

    public DailyReportViewModel(
        IScopedMediator mediator,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _currentUser = currentUser;
    }

    /// <summary>
    /// Each change starts a load without awaiting it. LoadReportAsync drops a result whose branch
    /// is no longer selected.
    /// </summary>
    partial void OnSelectedBranchChanged(BranchOfficeDto? value) { if (!_suppressReload) _ = LoadReportAsync(); }
    partial void OnSelectedPeriodChanged(string value) { if (!_suppressReload) _ = LoadReportAsync(); }
    partial void OnSelectedDateChanged(DateTime value) { if (!_suppressReload) _ = LoadReportAsync(); }

    [RelayCommand]
    private async Task LoadAsync()
    {
        if (_currentUser.BusinessId is not { } businessId) return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var branches = await _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            var prev = SelectedBranch?.Id;

            // Con permiso de ver ventas de todas las sucursales (o sysadmin) se listan todas; si no, las asignadas.
            _suppressReload = true;
            Branches.Clear();
            // Sysadmins and users allowed to see every branch's sales get all branches; anyone
            // else gets only the branches in their BranchOfficeIds.
            foreach (var b in branches)
                if (_currentUser.IsSysAdmin || _currentUser.CanViewSalesBranch || _currentUser.BranchOfficeIds.Contains(b.Id))
                    Branches.Add(b);
            // The previous branch is kept if it is still listed, otherwise the first one is
            // chosen. When no branch is allowed, SelectedBranch is null and LoadReportAsync clears
            // the report.
            SelectedBranch = Branches.FirstOrDefault(b => b.Id == prev) ?? Branches.FirstOrDefault();
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            IsLoading = false;
            // On failure the report is not requested, and the finally block still clears the
            // suppression flag.
            return;
        }
        finally { _suppressReload = false; }

        // Runs after the finally block, so the flag is clear again; LoadReportAsync resets
        // IsLoading on every path.
        await LoadReportAsync();
    }

    [RelayCommand]
    private async Task LoadReportAsync()
    {
        if (_currentUser.BusinessId is not { } businessId) return;

        if (SelectedBranch is not { } branch)
        {
            Report = null;
            PaymentBars.Clear();
            IsLoading = false;
            return;
        }

        // Diario: el día elegido. Mensual: del primero al último día del mes elegido.
        var from = IsMonthly ? new DateTime(SelectedDate.Year, SelectedDate.Month, 1) : SelectedDate.Date;
        // In monthly mode a date in February of a leap year gives the 1st to the 29th. In daily
        // mode from and to are the same date.
        var to = IsMonthly ? from.AddMonths(1).AddDays(-1) : from;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            var report = await _mediator.Send(new GetDailyReportQuery(businessId, branch.Id, from, to));
            // Only a branch switch during the request is detected here; the result of an older
            // request for the same branch is still applied.
            if (SelectedBranch?.Id != branch.Id) return;

            Report = report;
            BuildPaymentBars(report.Payments);
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally { IsLoading = false; }
    }

    private void BuildPaymentBars(IReadOnlyList<PaymentSummaryDto> payments)
    {
        PaymentBars.Clear();
        var sum = payments.Sum(p => p.Total);
        var i = 0;
        foreach (var p in payments.OrderByDescending(p => p.Total))
            PaymentBars.Add(new PaymentBarItem(
                p.PaymentMethodName,
                p.Total,
                sum == 0 ? 0 : (double)(p.Total / sum * 100),
                BarColors[i++ % BarColors.Length]));
    }
}
