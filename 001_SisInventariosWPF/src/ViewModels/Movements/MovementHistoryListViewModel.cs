/*
 * Lists inventory movement history with client-side filtering, paging and Excel export. On
 * navigation, LoadAsync fetches branches, categories and product statuses in parallel and builds
 * the filter option lists. It then calls LoadHistoryAsync, which fetches the history for the
 * selected branch into _all. ApplyFilters narrows _all into _filtered, and RefreshPage copies one
 * 50-item page into PagedItems and raises the derived properties. Filter property setters call
 * ApplyFilters through the generated change handlers, except branch changes, which reload history.
 * _suppressBranchReload keeps RebuildFilters from starting that reload, so LoadAsync can run it
 * once afterwards.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using Wpf.Ui;
using Wpf.Ui.Controls;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Inventory.GetMovementHistory;
using SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;
using SisInventarios.WPF.ViewModels.Inventory;

namespace SisInventarios.WPF.ViewModels.Movements;

public partial class MovementHistoryListViewModel : ObservableObject, INavigationTarget
{
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;
    /// <summary>
    /// Full history for the current branch after the permission filter; source for ApplyFilters and
    /// for the movement type options.
    /// </summary>
    private List<MovementHistoryDto> _all = [];
    /// <summary>
    /// Output of ApplyFilters; paging, counts, the empty state and the export all read this list
    /// rather than _all.
    /// </summary>
    private List<MovementHistoryDto> _filtered = [];
    /// <summary>
    /// Zero-based page index; every ApplyFilters resets it to 0.
    /// </summary>
    private int _currentPage;
    private const int PageSize = 50;

    // Filters
    [ObservableProperty] private FilterOption? _selectedBranch;
    [ObservableProperty] private FilterOption? _selectedCategory;
    [ObservableProperty] private FilterOption? _selectedStatus;
    [ObservableProperty] private FilterOption? _selectedType;
    [ObservableProperty] private string _searchText = string.Empty;
    [ObservableProperty] private DateTime? _dateFrom;
    [ObservableProperty] private DateTime? _dateTo;

    public ObservableCollection<MovementHistoryDto> PagedItems { get; } = [];
    public ObservableCollection<FilterOption> BranchFilters { get; } = [];
    public ObservableCollection<FilterOption> CategoryFilters { get; } = [];
    public ObservableCollection<FilterOption> StatusFilters { get; } = [];
    public ObservableCollection<FilterOption> TypeFilters { get; } = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(HasItems), nameof(IsEmpty), nameof(ResultLabel))]
    private bool _isLoading;

    [ObservableProperty][NotifyPropertyChangedFor(nameof(HasErrorMessage))] private string _errorMessage = string.Empty;
    public bool IsNotLoading => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// Branch selection is not counted, so changing only the branch still shows the plain "N
    /// movimientos" label. Nothing raises a change for this property automatically; RefreshPage
    /// does.
    /// </summary>
    public bool IsFiltered => !string.IsNullOrWhiteSpace(SearchText)
        || SelectedCategory?.Id != null || SelectedStatus?.Id != null
        || SelectedType?.Id != null || DateFrom != null || DateTo != null;
    /// <summary>
    /// IsEmpty and HasItems depend on _filtered, which is not observable, so RefreshPage raises
    /// their change notifications by hand.
    /// </summary>
    public bool IsEmpty => !IsLoading && _filtered.Count == 0;
    public bool HasItems => !IsLoading && _filtered.Count > 0;
    /// <summary>
    /// Evaluated on each read and never raised as changed, so the UI sees the permission state from
    /// its first read.
    /// </summary>
    public bool CanExportExcel => _currentUser.IsSysAdmin
        || _currentUser.HasAction("btn_excel", "Reporte de Movimiento de Inventario");

    /// <summary>
    /// For example, 120 filtered items give ceil(2.4) = 3 pages; 0 items still give 1, so the label
    /// reads "Página 1 de 1".
    /// </summary>
    public int TotalPages => Math.Max(1, (int)Math.Ceiling(_filtered.Count / (double)PageSize));
    public int DisplayPage => _currentPage + 1;
    public bool CanPrev => _currentPage > 0;
    public bool CanNext => _currentPage < TotalPages - 1;
    public string PageLabel => $"Página {DisplayPage} de {TotalPages}";
    /// <summary>
    /// For example, with a search matching 12 of 300 loaded movements this shows "12 de 300
    /// movimientos".
    /// </summary>
    public string ResultLabel => IsLoading ? "Cargando…" : IsFiltered ? $"{_filtered.Count} de {_all.Count} movimientos" : $"{_all.Count} movimientos";

    public MovementHistoryListViewModel(IScopedMediator mediator, ISnackbarService snackbar, ICurrentUserService currentUser)
    {
        _mediator = mediator;
        _snackbar = snackbar;
        _currentUser = currentUser;
    }

    /// <summary>
    /// Pending search delay; replaced on each keystroke so that only the latest one survives.
    /// </summary>
    CancellationTokenSource? _searchDebounce;
    /// <summary>
    /// Identifies the newest history request; older responses compare unequal and are discarded.
    /// </summary>
    CancellationTokenSource? _historyLoad;
    /// <summary>
    /// While true, assigning SelectedBranch does not trigger LoadHistoryAsync.
    /// </summary>
    bool _suppressBranchReload;

    /// <summary>
    /// Each call cancels the previous wait, so only text left unchanged for 500 ms reaches
    /// ApplyFilters. The cancelled wait throws TaskCanceledException, which is swallowed. Being
    /// async void, any other exception here is not observed by a caller.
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
        catch (TaskCanceledException) { }
    }

    private void ApplyFilters()
    {
        // Splits the search on spaces and drops empty parts, so "  Tor  azul " becomes ["tor",
        // "azul"].
        var terms = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);

        _filtered = _all.Where(m =>
        {
            // Movements carry names, not ids, so each id filter looks up its option's name and
            // compares it case-insensitively with the movement's name field.
            if (SelectedBranch?.Id is { } bid &&
                !m.BranchOfficeName.Equals(BranchFilters.First(f => f.Id == bid).Name, StringComparison.OrdinalIgnoreCase))
                return false;

            if (SelectedCategory?.Id is { } cid &&
                !m.CategoryName.Equals(CategoryFilters.First(f => f.Id == cid).Name, StringComparison.OrdinalIgnoreCase))
                return false;

            if (SelectedStatus?.Id is { } sid &&
                !m.StatusName.Equals(StatusFilters.First(f => f.Id == sid).Name, StringComparison.OrdinalIgnoreCase))
                return false;

            if (SelectedType?.Id is { } tid &&
                !m.MovementType.Equals(TypeFilters.First(f => f.Id == tid).Name, StringComparison.OrdinalIgnoreCase))
                return false;

            // Only date parts are compared, so DateTo includes the whole selected day. Movements
            // without a CreateDate pass both date filters.
            if (DateFrom.HasValue && m.CreateDate.HasValue && m.CreateDate.Value.Date < DateFrom.Value.Date) return false;
            if (DateTo.HasValue && m.CreateDate.HasValue && m.CreateDate.Value.Date > DateTo.Value.Date) return false;

            if (terms.Length == 0) return true;

            var code = m.ProductCode.ToLowerInvariant();
            var name = m.ProductName.ToLowerInvariant();
            var op = m.OperatorName.ToLowerInvariant();
            var br = m.BranchOfficeName.ToLowerInvariant();
            // Every term must appear in at least one of code, product, operator or branch. "ana
            // 12" matches a row whose operator is "Ana" and whose code holds "12".
            return terms.All(t => code.Contains(t) || name.Contains(t) || op.Contains(t) || br.Contains(t));
        }).ToList();

        // A new filter result can have fewer pages than the old one, so paging restarts at the
        // first page.
        _currentPage = 0;
        RefreshPage();
    }

    private void RefreshPage()
    {
        // Rebuilds the visible page from _filtered; page 2 shows items 50 to 99.
        PagedItems.Clear();
        foreach (var item in _filtered.Skip(_currentPage * PageSize).Take(PageSize))
            PagedItems.Add(item);

        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(HasItems));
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
        // Guards against a command run when the button state is stale.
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

    [RelayCommand]
    private async Task LoadAsync()
    {
        // Without a business id nothing loads and IsLoading stays unchanged.
        if (_currentUser.BusinessId is not { } businessId) return;
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // The three queries run concurrently; after WhenAll, the later awaits on the finished
            // tasks only read their results.
            var branchesTask = _mediator.Send(new GetAllBranchOfficesQuery(businessId));
            var categoriesTask = _mediator.Send(new GetAllCategoriesQuery(businessId));
            var statusesTask = _mediator.Send(new GetAllProductStatusesQuery(businessId));
            await Task.WhenAll(branchesTask, categoriesTask, statusesTask);

            // Non-admins see only branches whose id is in their BranchOfficeIds.
            var branches = _currentUser.IsSysAdmin
                ? (await branchesTask).ToList()
                : (await branchesTask).Where(b => _currentUser.BranchOfficeIds.Contains(b.Id)).ToList();
            RebuildFilters(branches, await categoriesTask, await statusesTask);
        }
        catch (Exception ex)
        {
            // Prefers the inner exception's message. IsLoading is cleared here because the history
            // load is skipped.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
            IsLoading = false;
            return;
        }

        // Runs after RebuildFilters has settled SelectedBranch with reloads suppressed, so history
        // is fetched once.
        await LoadHistoryAsync();
    }

    private async Task LoadHistoryAsync()
    {
        if (_currentUser.BusinessId is not { } businessId) return;

        // A null branch means no branch options exist, so the list and the type options are
        // emptied instead of querying.
        if (SelectedBranch is null)
        {
            _all = [];
            RebuildTypeFilters();
            ApplyFilters();
            IsLoading = false;
            return;
        }

        // Cancels any earlier request and gives this one its own token source. The finally block
        // clears IsLoading only if this is still the newest request, so a superseded load cannot
        // hide the spinner of a newer one.
        _historyLoad?.Cancel();
        var cts = _historyLoad = new CancellationTokenSource();
        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // With the all-branches option selected, the branch id passed here is null.
            var result = await _mediator.Send(new GetMovementHistoryQuery(businessId, SelectedBranch.Id), cts.Token);

            // Stale response guard
            if (!ReferenceEquals(_historyLoad, cts) || cts.Token.IsCancellationRequested)
                return;

            var items = result.ToList();
            // For non-admins, keeps only rows whose branch name is one of their listed branches,
            // leaving out the null all-branches option. This matters when the query covers all
            // branches.
            if (!_currentUser.IsSysAdmin)
            {
                var allowed = BranchFilters.Where(f => f.Id is not null)
                    .Select(f => f.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
                items = items
                    .Where(m => allowed.Contains(m.BranchOfficeName))
                    .ToList();
            }

            _all = items;
            RebuildTypeFilters();
            ApplyFilters();
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            // Failures show in ErrorMessage while _all keeps its previous contents.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally { if (ReferenceEquals(_historyLoad, cts)) IsLoading = false; }
    }

    /// <summary>
    /// Refills the branch, category and status options. Each previous selection is restored by id
    /// if still present; otherwise the first option is selected.
    /// </summary>
    private void RebuildFilters(
        IReadOnlyList<BranchOfficeDto> branches,
        IReadOnlyList<CategoryDto> categories,
        IReadOnlyList<ProductStatusDto> statuses)
    {
        var prevBranch = SelectedBranch?.Id;
        var prevCategory = SelectedCategory?.Id;
        var prevStatus = SelectedStatus?.Id;

        BranchFilters.Clear();
        // The "all branches" option appears only with more than one branch and admin rights or
        // CanViewInventoryBranch. Otherwise the first real branch becomes the default.
        if (branches.Count > 1 && (_currentUser.IsSysAdmin || _currentUser.CanViewInventoryBranch))
            BranchFilters.Add(new FilterOption(null, "Todas las sucursales"));
        foreach (var b in branches)
            BranchFilters.Add(new FilterOption(b.Id, b.Name));

        // Restore branch selection silently — LoadHistoryAsync() will follow from LoadAsync()
        _suppressBranchReload = true;
        // For example, if the previously selected branch was removed, selection falls back to
        // BranchFilters[0]. With no branches at all it becomes null.
        SelectedBranch = BranchFilters.Count > 0
            ? (prevBranch.HasValue
                ? BranchFilters.FirstOrDefault(f => f.Id == prevBranch) ?? BranchFilters[0]
                : BranchFilters[0])
            : null;
        _suppressBranchReload = false;

        CategoryFilters.Clear();
        CategoryFilters.Add(new FilterOption(null, "Todas las categorías"));
        foreach (var c in categories)
            CategoryFilters.Add(new FilterOption(c.Id, c.Name));
        // When the value changes, assigning the category or status runs ApplyFilters through the
        // change handlers, still on the current _all.
        SelectedCategory = prevCategory.HasValue
            ? CategoryFilters.FirstOrDefault(f => f.Id == prevCategory) ?? CategoryFilters[0]
            : CategoryFilters[0];

        StatusFilters.Clear();
        StatusFilters.Add(new FilterOption(null, "Todos los estados"));
        foreach (var s in statuses)
            StatusFilters.Add(new FilterOption(s.Id, s.Name));
        SelectedStatus = prevStatus.HasValue
            ? StatusFilters.FirstOrDefault(f => f.Id == prevStatus) ?? StatusFilters[0]
            : StatusFilters[0];
    }

    /// <summary>
    /// Type options come from the distinct movement types in _all, sorted, each with a fresh Guid.
    /// Ids change on every rebuild, so the previous type is restored by name.
    /// </summary>
    private void RebuildTypeFilters()
    {
        var prevType = SelectedType?.Name;
        var types = _all.Select(m => m.MovementType).Distinct().OrderBy(t => t).ToList();
        TypeFilters.Clear();
        TypeFilters.Add(new FilterOption(null, "Todos los tipos"));
        foreach (var t in types)
            TypeFilters.Add(new FilterOption(Guid.NewGuid(), t));
        SelectedType = prevType != null
            ? TypeFilters.FirstOrDefault(f => f.Name == prevType) ?? TypeFilters[0]
            : TypeFilters[0];
    }

    [RelayCommand]
    private void ExportExcel()
    {
        // With nothing filtered there is nothing to export, so no dialog is shown.
        if (_filtered.Count == 0) return;

        var dialog = new Microsoft.Win32.SaveFileDialog
        {
            Filter = "Excel (*.xlsx)|*.xlsx",
            FileName = $"Reporte_Movimientos_{DateTime.Now:yyyyMMdd_HHmm}.xlsx"
        };
        // A cancelled or closed save dialog ends the export without writing.
        if (dialog.ShowDialog() != true) return;

        try
        {
            // The layout is title row 1, a timestamp in row 2, filter info from row 3, one blank
            // row, then the table header and the data. All of it spans columns A to K, matching
            // the 11 headers.
            using var wb = new ClosedXML.Excel.XLWorkbook();
            var ws = wb.Worksheets.Add("Movimientos");

            // ── Título ──
            var titleRange = ws.Range("A1:K1");
            titleRange.Merge();
            titleRange.Value = "REPORTE DE MOVIMIENTOS DE INVENTARIO";
            titleRange.Style.Font.Bold = true;
            titleRange.Style.Font.FontSize = 16;
            titleRange.Style.Font.FontColor = ClosedXML.Excel.XLColor.White;
            titleRange.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromHtml("#0D0D1A");
            titleRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
            titleRange.Style.Alignment.Vertical = ClosedXML.Excel.XLAlignmentVerticalValues.Center;
            ws.Row(1).Height = 35;

            // ── Generado ──
            var genRange = ws.Range("A2:K2");
            genRange.Merge();
            genRange.Value = $"Generado el {DateTime.Now:dd/MM/yyyy HH:mm}";
            genRange.Style.Font.FontSize = 10;
            genRange.Style.Font.FontColor = ClosedXML.Excel.XLColor.FromHtml("#CCCCCC");
            genRange.Style.Fill.BackgroundColor = ClosedXML.Excel.XLColor.FromHtml("#1A1A2E");
            genRange.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

            // ── Filtros activos ──
            int infoRow = 3;
            // Writes a bold label in column A and its value in column B on infoRow, then advances
            // the captured infoRow.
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
            AddInfo("Categoría:", SelectedCategory?.Name ?? "Todas");
            AddInfo("Estado:", SelectedStatus?.Name ?? "Todos");
            AddInfo("Tipo:", SelectedType?.Name ?? "Todos");
            // The period line is optional. Without it the five info rows end at row 7 and the
            // header lands on row 9; with it, on row 10.
            if (DateFrom != null || DateTo != null)
                AddInfo("Período:", $"{DateFrom?.ToString("dd/MM/yyyy") ?? "—"}  a  {DateTo?.ToString("dd/MM/yyyy") ?? "—"}");
            AddInfo("Total registros:", _filtered.Count.ToString("N0"));

            // ── Encabezados de tabla ──
            int headerRow = infoRow + 1;
            // Header order fixes the column numbers used below: 7 Había, 8 Tipo, 9 Cantidad, 10
            // Hay.
            string[] headers = ["Sucursal", "Fecha", "Producto", "Código", "Categoría", "Estado", "Había", "Tipo", "Cantidad", "Hay", "Operador"];
            for (int i = 0; i < headers.Length; i++)
                ws.Cell(headerRow, i + 1).Value = headers[i];

            // ── Datos ──
            int dataRow = headerRow;
            foreach (var m in _filtered)
            {
                dataRow++;
                ws.Cell(dataRow, 1).Value = m.BranchOfficeName;
                ws.Cell(dataRow, 2).Value = m.CreateDate?.ToString("dd/MM/yyyy HH:mm") ?? "";
                ws.Cell(dataRow, 3).Value = m.ProductName;
                ws.Cell(dataRow, 4).Value = m.ProductCode;
                ws.Cell(dataRow, 5).Value = m.CategoryName;
                ws.Cell(dataRow, 6).Value = m.StatusName;
                ws.Cell(dataRow, 7).Value = m.Before;
                ws.Cell(dataRow, 8).Value = m.MovementType;
                ws.Cell(dataRow, 9).Value = m.Amount;
                ws.Cell(dataRow, 10).Value = m.After;
                ws.Cell(dataRow, 11).Value = m.OperatorName;
            }

            // ── Tabla ClosedXML ──
            var rng = ws.Range(headerRow, 1, dataRow, 11);
            // The table covers the header plus data rows. Field lookups below go by header text,
            // so renaming a header breaks them.
            var table = rng.CreateTable("Movimientos");
            table.Theme = ClosedXML.Excel.XLTableTheme.TableStyleDark11;
            table.ShowAutoFilter = true;
            table.ShowTotalsRow = true;
            // The totals row sums Cantidad only and puts the "TOTAL" label under Producto.
            table.Field("Cantidad").TotalsRowFunction = ClosedXML.Excel.XLTotalsRowFunction.Sum;
            table.Field("Sucursal").TotalsRowFunction = ClosedXML.Excel.XLTotalsRowFunction.None;
            table.Field("Producto").TotalsRowLabel = "TOTAL";

            // ── Colores por tipo de movimiento ──
            for (int r = headerRow + 1; r <= dataRow; r++)
            {
                // Reads back the Tipo column. Only the exact texts Entradas, Salidas and Ajustes
                // are coloured; other types keep the table style.
                var cell = ws.Cell(r, 8);
                switch (cell.GetString())
                {
                    case "Entradas":
                        cell.Style.Font.FontColor = ClosedXML.Excel.XLColor.FromHtml("#27AE60");
                        cell.Style.Font.Bold = true;
                        break;
                    case "Salidas":
                        cell.Style.Font.FontColor = ClosedXML.Excel.XLColor.FromHtml("#E74C3C");
                        cell.Style.Font.Bold = true;
                        break;
                    case "Ajustes":
                        cell.Style.Font.FontColor = ClosedXML.Excel.XLColor.FromHtml("#E67E22");
                        cell.Style.Font.Bold = true;
                        break;
                }
            }

            // ── Alinear columnas numéricas ──
            if (dataRow > headerRow)
            {
                // Skipped when there are no data rows, so no range runs above the header.
                ws.Range(headerRow + 1, 7, dataRow, 7).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
                ws.Range(headerRow + 1, 9, dataRow, 9).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
                ws.Range(headerRow + 1, 10, dataRow, 10).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
            }

            // Columns are fitted to content first, then the numeric columns get minimum widths so
            // short numbers don't give narrow columns.
            ws.Columns().AdjustToContents();
            if (ws.Column(7).Width < 8) ws.Column(7).Width = 8;
            if (ws.Column(9).Width < 10) ws.Column(9).Width = 10;
            if (ws.Column(10).Width < 8) ws.Column(10).Width = 8;

            // Freezes everything through the header row so the header stays visible while
            // scrolling.
            ws.SheetView.FreezeRows(headerRow);

            wb.SaveAs(dialog.FileName);
            var msg = new MessageBox
            {
                Title = "Excel exportado",
                Content = $"Se exportaron {_filtered.Count} movimientos.\n¿Querés abrir el archivo?",
                PrimaryButtonText = "Abrir",
                SecondaryButtonText = "Cerrar"
            };
            // The prompt is not awaited, so ExportExcel returns before the user answers. The
            // continuation may run off the UI thread, so opening the file goes through the
            // application dispatcher.
            msg.ShowDialogAsync().ContinueWith(t =>
            {
                if (t.Result == MessageBoxResult.Primary)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(dialog.FileName) { UseShellExecute = true }));
                }
            });
            }
        catch (Exception ex)
        {
            // Any failure while building or saving the workbook is shown as a red snackbar for
            // four seconds.
            _snackbar.Show("Error al exportar", ex.Message,
                ControlAppearance.Danger,
                new SymbolIcon(SymbolRegular.ErrorCircle24, 14), TimeSpan.FromSeconds(4));
        }
    }

    [RelayCommand]
    private void ClearDates()
    {
        // Each assignment runs ApplyFilters through its change handler, so clearing both dates
        // filters twice.
        DateFrom = null;
        DateTo = null;
    }

    // Triggers
    partial void OnSelectedBranchChanged(FilterOption? value) { if (!_suppressBranchReload) _ = LoadHistoryAsync(); }
    /// <summary>
    /// Category, status, type and date changes filter in memory at once, and search text goes
    /// through the 500 ms debounce. Branch changes instead refetch history unless suppressed.
    /// </summary>
    partial void OnSelectedCategoryChanged(FilterOption? value) => ApplyFilters();
    partial void OnSelectedStatusChanged(FilterOption? value) => ApplyFilters();
    partial void OnSelectedTypeChanged(FilterOption? value) => ApplyFilters();
    partial void OnSearchTextChanged(string value) => DebounceSearch();
    partial void OnDateFromChanged(DateTime? value) => ApplyFilters();
    partial void OnDateToChanged(DateTime? value) => ApplyFilters();

    /// <summary>
    /// Every navigation to the page reloads the filters and history; the task is discarded, and
    /// LoadAsync reports errors through ErrorMessage.
    /// </summary>
    public void OnNavigatedTo() => _ = LoadCommand.ExecuteAsync(null);
}
