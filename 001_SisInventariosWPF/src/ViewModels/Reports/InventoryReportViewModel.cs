/*
 * Drives the general inventory stock report screen. On navigation it loads branches, categories,
 * statuses and report lines concurrently through the mediator, keeps only lines from the user's
 * own branches unless they are a sysadmin, and rebuilds the three filter lists. Dropdown changes
 * re-filter at once, while search text waits for 500 ms of no typing first. Each filter pass
 * replaces _filtered, returns to the first page and refreshes PagedItems together with every
 * derived count, total and label. Excel export writes the whole filtered set, not just the visible
 * page, with a filter summary and a totals table.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using ClosedXML.Excel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using Microsoft.Win32;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Reports;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using SisInventarios.Application.UseCases.Reports.InventoryReport;
using SisInventarios.WPF.ViewModels.Inventory;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.Reports;

public partial class InventoryReportViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// _all holds every line the user may see after the branch restriction, and _filtered is the
    /// subset matching the current selections and search; totals, page counts and the export all
    /// read _filtered.
    /// </summary>
    private List<InventoryReportLineDto> _all = [];
    private List<InventoryReportLineDto> _filtered = [];
    /// <summary>
    /// Zero-based page index; DisplayPage adds one for the label, and every filter pass resets it
    /// to 0.
    /// </summary>
    private int _currentPage;
    /// <summary>
    /// Each search keystroke cancels the wait started by the previous one through this source.
    /// </summary>
    private CancellationTokenSource? _searchDebounce;
    /// <summary>
    /// For example, 120 filtered lines give 3 pages holding 50, 50 and 20 lines.
    /// </summary>
    private const int PageSize = 50;

    /// <summary>
    /// Cleared and refilled in place rather than replaced, so the bound view keeps the same
    /// collection instance.
    /// </summary>
    public ObservableCollection<InventoryReportLineDto> PagedItems { get; } = [];

    // ── Filtros ───────────────────────────────────────────────────────────────
    public ObservableCollection<FilterOption> BranchFilters { get; } = [];
    public ObservableCollection<FilterOption> CategoryFilters { get; } = [];
    public ObservableCollection<FilterOption> StatusFilters { get; } = [];

    /// <summary>
    /// Changing any of these runs ApplyFilters through the generated change hooks below; an option
    /// with a null Id stands for "all".
    /// </summary>
    [ObservableProperty] private FilterOption? _selectedBranch;
    [ObservableProperty] private FilterOption? _selectedCategory;
    [ObservableProperty] private FilterOption? _selectedStatus;
    [ObservableProperty] private string _searchText = string.Empty;
    /// <summary>
    /// Raises change notifications for the loading-dependent properties so the view can switch
    /// between the loading, empty and list states.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(HasItems))]
    [NotifyPropertyChangedFor(nameof(IsEmpty))]
    [NotifyPropertyChangedFor(nameof(ResultLabel))]
    private bool _isLoading;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    /// <summary>
    /// True when the search has non-blank text or any selected option has a non-null Id;
    /// ResultLabel uses it to choose the "x de y" wording.
    /// </summary>
    public bool IsFiltered =>
        !string.IsNullOrWhiteSpace(SearchText)
        || SelectedBranch?.Id is not null
        || SelectedCategory?.Id is not null
        || SelectedStatus?.Id is not null;
    /// <summary>
    /// Both are false while loading, so neither the empty state nor the list shows during a load.
    /// </summary>
    public bool IsEmpty => !IsLoading && _filtered.Count == 0;
    public bool HasItems => !IsLoading && _filtered.Count > 0;

    /// <summary>
    /// Export is allowed for sysadmins, or for users holding the "btn_excel" action on this report.
    /// </summary>
    public bool CanExportExcel =>
        _currentUser.IsSysAdmin || _currentUser.HasAction("btn_excel", "Existencias Generales de Inventario");

    // ── Paginacion ────────────────────────────────────────────────────────────
    public int TotalPages => Math.Max(1, (int)Math.Ceiling(_filtered.Count / (double)PageSize));
    public int DisplayPage => _currentPage + 1;
    public bool CanPrev => _currentPage > 0;
    /// <summary>
    /// TotalPages is never below 1, so with no lines both CanPrev and CanNext are false and the
    /// label reads "Pagina 1 de 1".
    /// </summary>
    public bool CanNext => _currentPage < TotalPages - 1;
    public string PageLabel => $"Pagina {DisplayPage} de {TotalPages}";

    // ── Totales ───────────────────────────────────────────────────────────────
    public int TotalQuantity => _filtered.Sum(i => i.Quantity);
    /// <summary>
    /// Sums price times quantity over the filtered lines; lines at 10.00 x 3 and 2.50 x 4 give
    /// 40.00. Whether it is shown is decided separately by CanSeeInvestedValue.
    /// </summary>
    public decimal InvestedValueTotal => _filtered.Sum(i => i.Price * i.Quantity);
    public bool CanSeeInvestedValue =>
        _currentUser.IsSysAdmin || _currentUser.CanViewInvestedValue;

    public string ResultLabel
    {
        get
        {
            if (IsLoading) return "Cargando...";
            // For 12 of 300 lines holding 45 units this reads "12 de 300 productos — 45 unidades".
            if (IsFiltered)
                return $"{_filtered.Count} de {_all.Count} productos — {TotalQuantity:N0} unidades";
            return $"{_all.Count} productos — {TotalQuantity:N0} unidades";
        }
    }

    public InventoryReportViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
    }

    // ── Paginacion command ────────────────────────────────────────────────────
    [RelayCommand] private void PrevPage() { if (CanPrev) { _currentPage--; RefreshPage(); } }
    /// <summary>
    /// Both page commands check CanPrev or CanNext first, so a press at either end leaves the page
    /// unchanged.
    /// </summary>
    [RelayCommand] private void NextPage() { if (CanNext) { _currentPage++; RefreshPage(); } }

    partial void OnSelectedBranchChanged(FilterOption? value) => ApplyFilters();
    partial void OnSelectedCategoryChanged(FilterOption? value) => ApplyFilters();
    partial void OnSelectedStatusChanged(FilterOption? value) => ApplyFilters();
    /// <summary>
    /// Search text is debounced, unlike the dropdowns above, which filter immediately.
    /// </summary>
    partial void OnSearchTextChanged(string value) => DebounceSearch();

    /// <summary>
    /// Each call cancels the previous pending delay and starts a new 500 ms wait. Only a wait that
    /// runs out with no newer keystroke calls ApplyFilters, so quickly typing "abc" filters once. A
    /// cancelled wait ends in TaskCanceledException, which is ignored.
    /// </summary>
    private async void DebounceSearch()
    {
        _searchDebounce?.Cancel();
        _searchDebounce = new CancellationTokenSource();
        try { await Task.Delay(500, _searchDebounce.Token); ApplyFilters(); }
        catch (TaskCanceledException) { }
    }

    private void ApplyFilters()
    {
        // "  cable usb " becomes the terms ["cable", "usb"]; blank text gives no terms.
        var terms = SearchText.Trim().ToLowerInvariant()
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);

        _filtered = _all.Where(i =>
        {
            // Report lines carry names, not ids, so the selected option's Name is looked up by Id
            // in its list and compared with the line's name, ignoring case.
            if (SelectedBranch?.Id is { } bid &&
                !i.BranchName.Equals(BranchFilters.First(f => f.Id == bid).Name, StringComparison.OrdinalIgnoreCase))
                return false;
            if (SelectedCategory?.Id is { } cid &&
                !i.CategoryName.Equals(CategoryFilters.First(f => f.Id == cid).Name, StringComparison.OrdinalIgnoreCase))
                return false;
            if (SelectedStatus?.Id is { } sid &&
                !i.StatusName.Equals(StatusFilters.First(f => f.Id == sid).Name, StringComparison.OrdinalIgnoreCase))
                return false;
            // With no search terms, any line that passed the three selections is kept.
            if (terms.Length == 0) return true;

            var code = i.Code.ToLowerInvariant();
            var name = i.ProductName.ToLowerInvariant();
            var desc = (i.Description ?? "").ToLowerInvariant();
            var br = i.BranchName.ToLowerInvariant();

            // Every term must appear in at least one of code, name, description or branch, in any
            // order; ["cable", "norte"] matches a cable product in branch "Norte". A null
            // description counts as empty.
            return terms.All(t =>
                code.Contains(t) || name.Contains(t) || desc.Contains(t) || br.Contains(t));
        }).ToList();

        // Back to the first page, because the old page index may be beyond the new page count.
        _currentPage = 0;
        RefreshPage();
    }

    private void RefreshPage()
    {
        PagedItems.Clear();
        foreach (var item in _filtered.Skip(_currentPage * PageSize).Take(PageSize))
            PagedItems.Add(item);

        // The computed properties read plain fields (_filtered, _currentPage) that raise no
        // notifications of their own, so each one is announced here by hand.
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasItems));
        OnPropertyChanged(nameof(TotalPages));
        OnPropertyChanged(nameof(DisplayPage));
        OnPropertyChanged(nameof(CanPrev));
        OnPropertyChanged(nameof(CanNext));
        OnPropertyChanged(nameof(ResultLabel));
        OnPropertyChanged(nameof(PageLabel));
        OnPropertyChanged(nameof(IsFiltered));
        OnPropertyChanged(nameof(TotalQuantity));
        OnPropertyChanged(nameof(InvestedValueTotal));
    }

    // ── Carga ─────────────────────────────────────────────────────────────────
    [RelayCommand]
    private async Task LoadAsync()
    {
        // Without a business id nothing loads and the loading state is left unchanged.
        if (_currentUser.BusinessId is not Guid businessId) return;

        IsLoading = true;
        ErrorMessage = string.Empty;

        try
        {
            // All four queries start before any await, so they run concurrently. If any of them
            // fails, WhenAll throws into the catch below. The later awaits only read results from
            // tasks that have already finished.
            var branchesTask = _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            var categoriesTask = _mediator.Send(new GetAllCategoriesQuery(businessId));
            var statusesTask = _mediator.Send(new GetAllProductStatusesQuery(businessId));
            var reportTask = _mediator.Send(new GetInventoryReportQuery(businessId, null, null, null));

            await Task.WhenAll(branchesTask, categoriesTask, statusesTask, reportTask);

            var report = await reportTask;
            _all = [.. report.Lines];

            // Filtrar solo si NO es SysAdmin
            if (!_currentUser.IsSysAdmin)
            {
                // Aplicar filtro de sucursales para usuarios normales
                var allowedBranchNames = (await branchesTask)
                    .Where(b => _currentUser.BranchOfficeIds.Contains(b.Id))
                    .Select(b => b.Name)
                    .ToHashSet(StringComparer.OrdinalIgnoreCase);
                
                // Non-sysadmins keep only lines whose branch name matches, ignoring case, one of
                // the branches whose Id is in the user's BranchOfficeIds.
                _all = _all
                    .Where(i => allowedBranchNames.Contains(i.BranchName))
                    .ToList();
            }

            // The same restriction applies to the branch dropdown, so a non-sysadmin gets no
            // options for other branches.
            List<Application.DTOs.BranchOfficeDto> branchList = _currentUser.IsSysAdmin
                ? [.. await branchesTask]
                : [.. (await branchesTask).Where(b => _currentUser.BranchOfficeIds.Contains(b.Id))];

            // Assigning selections in RebuildFilters triggers ApplyFilters only when a value
            // actually changes, so the explicit call afterwards makes sure the new _all is
            // filtered even when the selections stay the same.
            RebuildFilters(branchList, await categoriesTask, await statusesTask);
            ApplyFilters();
        }
        catch (Exception ex)
        {
            // The inner exception's message is shown when there is one, otherwise the exception's
            // own message.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally { IsLoading = false; }
    }

    private void RebuildFilters(
        IReadOnlyList<Application.DTOs.BranchOfficeDto> branches,
        IReadOnlyList<Application.DTOs.CategoryDto> categories,
        IReadOnlyList<Application.DTOs.ProductStatusDto> statuses)
    {
        // Previous selections are kept by Id so a reload can restore them if the same options
        // still exist.
        var prevBranch = SelectedBranch?.Id;
        var prevCategory = SelectedCategory?.Id;
        var prevStatus = SelectedStatus?.Id;

        BranchFilters.Clear();
        // The "all branches" option appears only with more than one branch and for sysadmins or
        // users with CanViewInventoryBranch. Otherwise the first real branch is preselected, which
        // limits the report to that branch; with no branches the selection becomes null.
        if (branches.Count > 1
            && (_currentUser.IsSysAdmin || _currentUser.CanViewInventoryBranch))
        {
            BranchFilters.Add(new(null, "Todas las sucursales"));
        }
        foreach (var b in branches) BranchFilters.Add(new(b.Id, b.Name));
        SelectedBranch = prevBranch is not null
            ? BranchFilters.FirstOrDefault(f => f.Id == prevBranch) ?? BranchFilters.FirstOrDefault()
            : BranchFilters.FirstOrDefault();

        CategoryFilters.Clear();
        // Categories and statuses always begin with an "all" option, so index 0 is always there as
        // the fallback.
        CategoryFilters.Add(new(null, "Todas las categorias"));
        foreach (var c in categories) CategoryFilters.Add(new(c.Id, c.Name));
        SelectedCategory = prevCategory is not null
            ? CategoryFilters.FirstOrDefault(f => f.Id == prevCategory) ?? CategoryFilters[0]
            : CategoryFilters[0];

        StatusFilters.Clear();
        StatusFilters.Add(new(null, "Todos los estados"));
        foreach (var s in statuses) StatusFilters.Add(new(s.Id, s.Name));
        SelectedStatus = prevStatus is not null
            ? StatusFilters.FirstOrDefault(f => f.Id == prevStatus) ?? StatusFilters[0]
            : StatusFilters[0];
    }

    // ── Export Excel ──────────────────────────────────────────────────────────
    [RelayCommand]
    private void ExportExcel()
    {
        // With nothing filtered, no dialog is shown and nothing is written.
        if (_filtered.Count == 0) return;

        var dialog = new SaveFileDialog
        {
            Filter = "Excel (*.xlsx)|*.xlsx",
            FileName = $"Reporte_Existencias_{DateTime.Now:yyyyMMdd_HHmm}.xlsx"
        };
        // ShowDialog returns a nullable bool, and only true (a confirmed path) goes on.
        if (dialog.ShowDialog() != true) return;

        try
        {
            // Sheet layout: title in row 1, timestamp in row 2, five summary rows 3 to 7, a blank
            // row 8, headers in row 9, and data from row 10.
            using var workbook = new ClosedXML.Excel.XLWorkbook();
            var ws = workbook.Worksheets.Add("Existencias");

            // ── Encabezado principal ──────────────────────────────────────────
            var titleRange = ws.Range("A1:H1");
            titleRange.Merge();
            titleRange.Value = "REPORTE DE EXISTENCIAS GENERALES DE INVENTARIO";
            titleRange.Style.Font.Bold = true;
            titleRange.Style.Font.FontSize = 16;
            titleRange.Style.Font.FontColor = ClosedXML.Excel.XLColor.White;
            titleRange.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromHtml("#0D0D1A");
            titleRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
            titleRange.Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
            ws.Row(1).Height = 35;

            var subtitleRange = ws.Range("A2:H2");
            subtitleRange.Merge();
            subtitleRange.Value = $"Generado el {DateTime.Now:dd/MM/yyyy HH:mm}";
            subtitleRange.Style.Font.FontSize = 10;
            subtitleRange.Style.Font.FontColor = ClosedXML.Excel.XLColor.FromHtml("#CCCCCC");
            subtitleRange.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromHtml("#1A1A2E");
            subtitleRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

            // Información de filtros aplicados
            int infoRow = 3;
            // Writes a bold label in column A and its value in column B on the current info row,
            // then moves down one row; the five calls leave infoRow at 8.
            void AddInfo(string label, string value)
            {
                ws.Cell(infoRow, 1).Value = label;
                ws.Cell(infoRow, 1).Style.Font.Bold = true;
                ws.Cell(infoRow, 1).Style.Font.FontSize = 10;
                ws.Cell(infoRow, 2).Value = value;
                ws.Cell(infoRow, 2).Style.Font.FontSize = 10;
                infoRow++;
            }
            AddInfo("Sucursal:", SelectedBranch?.Name ?? "Todas");
            AddInfo("Categoria:", SelectedCategory?.Name ?? "Todas");
            AddInfo("Estado:", SelectedStatus?.Name ?? "Todos");
            AddInfo("Total registros:", _filtered.Count.ToString("N0"));
            AddInfo("Total existencias:", TotalQuantity.ToString("N0"));

            // ── Headers ───────────────────────────────────────────────────────
            int headerRow = infoRow + 1;
            // The column order here must match the cell writes below, and table.Field later looks
            // up columns by these header texts.
            string[] headers = ["Sucursal", "Codigo", "Producto", "Descripcion", "Precio", "Estado", "Categoria", "Existencia"];

            for (int i = 0; i < headers.Length; i++)
                ws.Cell(headerRow, i + 1).Value = headers[i];

            // Ends at headerRow plus the number of filtered lines; three lines end at row 12.
            int lastDataRow = headerRow;
            foreach (var item in _filtered)
            {
                lastDataRow++;
                ws.Cell(lastDataRow, 1).Value = item.BranchName;
                ws.Cell(lastDataRow, 2).Value = item.Code;
                ws.Cell(lastDataRow, 3).Value = item.ProductName;
                ws.Cell(lastDataRow, 4).Value = item.Description ?? "";
                ws.Cell(lastDataRow, 5).Value = item.Price;
                ws.Cell(lastDataRow, 5).Style.NumberFormat.Format = "Q#,##0.00";
                ws.Cell(lastDataRow, 6).Value = item.StatusName;
                ws.Cell(lastDataRow, 7).Value = item.CategoryName;
                ws.Cell(lastDataRow, 8).Value = item.Quantity;
            }

            var dataRange = ws.Range(headerRow, 1, lastDataRow, 8);
            // The table covers the headers and all data rows, and its totals row goes directly
            // below the last data row.
            var table = dataRange.CreateTable("Existencias");
            table.Theme = ClosedXML.Excel.XLTableTheme.TableStyleDark11;
            table.ShowAutoFilter = true;
            table.ShowTotalsRow = true;

            // The totals row sums Existencia and shows the label "TOTAL" under Producto.
            table.Field("Existencia").TotalsRowFunction =
                ClosedXML.Excel.XLTotalsRowFunction.Sum;
            table.Field("Sucursal").TotalsRowFunction =
                ClosedXML.Excel.XLTotalsRowFunction.None;
            table.Field("Producto").TotalsRowLabel = "TOTAL";

            // Centrar la columna de existencias
            if (lastDataRow > headerRow)
            {
                // Only the data rows of column H are centered; the header row is not included.
                var numRange = ws.Range(headerRow + 1, 8, lastDataRow, 8);
                numRange.Style.Alignment.Horizontal = 
                    ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
            }

            // Columns are sized to their contents first, then the stock column is widened to at
            // least 10.
            ws.Columns().AdjustToContents();

            // Ajustar ancho de columna de Existencia
            var lastExistenceCol = ws.Column(8);
            if (lastExistenceCol.Width < 10)
                lastExistenceCol.Width = 10;

            // Freezing through the header row keeps the title, the summary and the headers visible
            // while scrolling.
            ws.SheetView.FreezeRows(headerRow);
            workbook.SaveAs(dialog.FileName);

            var msgBox = new Wpf.Ui.Controls.MessageBox
            {
                Title = "Excel exportado",
                Content = $"Se exportaron {_filtered.Count} productos.\n¿Querés abrir el archivo?",
                PrimaryButtonText = "Abrir",
                SecondaryButtonText = "Cerrar"
            };
            // The dialog's result is handled in a continuation, and opening the file is sent to
            // the UI dispatcher. UseShellExecute opens the .xlsx with its associated application.
            msgBox.ShowDialogAsync().ContinueWith(t =>
            {
                if (t.Result == Wpf.Ui.Controls.MessageBoxResult.Primary)
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        Process.Start(new ProcessStartInfo { FileName = dialog.FileName, UseShellExecute = true }));
            });
        }
        catch (Exception ex)
        {
            // Any failure while building or saving the workbook shows a danger snackbar for 4
            // seconds, and the open-file prompt is not shown.
            _snackbar.Show("Error al exportar", ex.Message,
                ControlAppearance.Danger, new SymbolIcon(SymbolRegular.ErrorCircle24), TimeSpan.FromSeconds(4));
        }
    }
    /// <summary>
    /// Each navigation to the page runs a full reload; the returned task is not awaited here.
    /// </summary>
    public void OnNavigatedTo() => LoadCommand.ExecuteAsync(null);
}
