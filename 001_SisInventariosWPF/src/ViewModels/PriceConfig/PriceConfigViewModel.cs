/*
 * Bulk price editor. It loads every product of the business and turns each status price into an
 * EditablePrice row, shown through a view filtered by category and search text. HasChanges tells
 * the shell whether any row differs from its last saved values. Save lists the changed rows in
 * PriceConfirmDialog, where some can be left out, and then sends one UpdateProductCommand per
 * product with all of its prices (the confirmed rows with their new values, the rest as saved),
 * because the update replaces the product's whole price list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Categories.GetAllCategories;
using SisInventarios.Application.UseCases.Products.GetAllProducts;
using SisInventarios.Application.UseCases.Products.UpdateProduct;
using SisInventarios.WPF.Views.PriceConfig;
using Wpf.Ui;
using Wpf.Ui.Controls;

namespace SisInventarios.WPF.ViewModels.PriceConfig;

public partial class PriceConfigViewModel : ObservableObject
{
    /// <summary>
    /// The mediator sends the category and product queries and the product updates. The snackbar
    /// reports a successful save, and the current user supplies the business whose prices are
    /// loaded.
    /// </summary>
    private readonly IScopedMediator _mediator;
    private readonly ISnackbarService _snackbar;
    private readonly ICurrentUserService _currentUser;

    /// <summary>
    /// One row per product and status price. Each row's PropertyChanged is hooked to OnRowChanged
    /// for as long as it is in the list.
    /// </summary>
    private readonly ObservableCollection<EditablePrice> _rows = [];
    /// <summary>
    /// Products by id from the last load, so SaveAsync can resend category, code, name and
    /// description unchanged along with the prices.
    /// </summary>
    private readonly Dictionary<Guid, ProductDto> _products = [];

    public ListCollectionView PricesView { get; }
    public ObservableCollection<FilterOption> Categories { get; } = [];

    [ObservableProperty] private FilterOption? _selectedCategory;
    [ObservableProperty] private string _searchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    private bool _isLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool IsNotLoading    => !IsLoading;
    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    /// <summary>
    /// Counted on every read by scanning all rows: 3 edited rows give ChangesCount 3, HasChanges
    /// true and ChangesLabel "3 precios modificados".
    /// </summary>
    public int ChangesCount     => _rows.Count(r => r.IsDirty);
    public bool HasChanges      => ChangesCount > 0;
    public string ChangesLabel  => ChangesCount switch
    {
        0 => "Sin cambios",
        1 => "1 precio modificado",
        var n => $"{n} precios modificados",
    };

    public PriceConfigViewModel(
        IScopedMediator mediator,
        ISnackbarService snackbar,
        ICurrentUserService currentUser)
    {
        _mediator    = mediator;
        _snackbar    = snackbar;
        _currentUser = currentUser;
        // The predicate runs for each row on every Refresh, which the category and search setters
        // trigger.
        PricesView   = new ListCollectionView(_rows) { Filter = PriceFilterPredicate };
    }

    private bool PriceFilterPredicate(object obj)
    {
        if (obj is not EditablePrice r) return false;
        // No selection, or the "Todas las categorías" entry with its null Id, lets every category
        // through.
        if (SelectedCategory?.Id is Guid categoryId && r.CategoryId != categoryId) return false;
        if (string.IsNullOrWhiteSpace(SearchText)) return true;
        // Terms are matched as substrings in any order, and all of them must be found. For
        // example, "cel nuevo" keeps a row whose code, name, status or category text contains both
        // "cel" and "nuevo".
        var terms = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var text = $"{r.Code} {r.ProductName} {r.StatusName} {r.CategoryName}".ToLowerInvariant();
        return terms.All(text.Contains);
    }

    partial void OnSelectedCategoryChanged(FilterOption? value) => PricesView.Refresh();
    partial void OnSearchTextChanged(string value) => PricesView.Refresh();

    private void OnRowChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only IsDirty notifications update the counters; other property changes are ignored here.
        if (e.PropertyName != nameof(EditablePrice.IsDirty)) return;
        OnPropertyChanged(nameof(ChangesCount));
        OnPropertyChanged(nameof(HasChanges));
        OnPropertyChanged(nameof(ChangesLabel));
    }

    /// <summary>
    /// Raises the three counter notifications once after bulk work such as a reload or a save.
    /// </summary>
    private void RaiseChanges() => OnRowChanged(this, new PropertyChangedEventArgs(nameof(EditablePrice.IsDirty)));

    [RelayCommand]
    private async Task LoadAsync()
    {
        IsLoading    = true;
        ErrorMessage = string.Empty;
        try
        {
            // Without a business the method returns early, and the finally block still clears
            // IsLoading.
            if (_currentUser.BusinessId is not Guid businessId) return;

            var categories = await _mediator.Send(new GetAllCategoriesQuery(businessId));
            // The previous category is restored by id after the list is rebuilt. If it no longer
            // exists, the "all" entry at index 0 is used.
            var selected = SelectedCategory?.Id;
            Categories.Clear();
            Categories.Add(new FilterOption(null, "Todas las categorías"));
            foreach (var c in categories) Categories.Add(new FilterOption(c.Id, c.Name));
            SelectedCategory = Categories.FirstOrDefault(c => c.Id == selected) ?? Categories[0];

            var products = await _mediator.Send(new GetAllProductsQuery(businessId));
            // Handlers are detached before clearing, so discarded rows no longer call
            // OnRowChanged.
            foreach (var row in _rows) row.PropertyChanged -= OnRowChanged;
            _rows.Clear();
            _products.Clear();
            foreach (var p in products)
            {
                _products[p.Id] = p;
                foreach (var price in p.Prices)
                {
                    var row = new EditablePrice(p.Id, p.CategoryId, p.CategoryName, p.Code ?? string.Empty,
                        p.Name, p.Description ?? string.Empty, price.ProductStatusId, price.ProductStatusName,
                        price.Price, price.MinimunPrice);
                    row.PropertyChanged += OnRowChanged;
                    _rows.Add(row);
                }
            }
            RaiseChanges();
        }
        catch (Exception ex) { ErrorMessage = ex.Message; }
        finally { IsLoading = false; }
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        var dirty = _rows.Where(r => r.IsDirty).ToList();
        // With nothing dirty, neither the dialog nor a request is made.
        if (dirty.Count == 0) return;

        var dialog = new PriceConfirmDialog(dirty) { Owner = System.Windows.Application.Current?.MainWindow };
        dialog.ShowDialog();
        if (!dialog.Confirmed) return;
        // The dialog's remaining Items are the rows the user kept. Their Source is matched against
        // the row objects of _rows in the Contains check below.
        var confirmed = dialog.Items.Select(i => i.Source).ToHashSet();
        if (confirmed.Count == 0) return;

        IsLoading    = true;
        ErrorMessage = string.Empty;
        var saved = 0;
        try
        {
            // One update goes out per product that has at least one confirmed row; products whose
            // edited rows were all left out are not sent.
            foreach (var group in confirmed.GroupBy(r => r.ProductId))
            {
                var product = _products[group.Key];
                // Every price of the product is sent: confirmed rows with their new values, the
                // others (unchanged or left out in the dialog) with their saved values.
                var prices = _rows.Where(r => r.ProductId == product.Id)
                    .Select(r => confirmed.Contains(r)
                        ? new ProductStatusPriceInput(r.StatusId, r.Price, r.MinimunPrice)
                        : new ProductStatusPriceInput(r.StatusId, r.OriginalPrice, r.OriginalMinPrice))
                    .ToList();
                await _mediator.Send(new UpdateProductCommand(product.Id, product.CategoryId,
                    product.Code ?? string.Empty, product.Name, product.Description, prices));
                // Rows are cleaned product by product after each update returns. If a later
                // product fails, earlier ones stay saved and clean while the rest keep their
                // edits.
                foreach (var row in group) row.MarkClean();
                // Counts confirmed rows, not products: two prices of one product give "Se
                // guardaron 2 precios."
                saved += group.Count();
            }
            _snackbar.Show("Precios actualizados",
                saved == 1 ? "Se guardó 1 precio." : $"Se guardaron {saved} precios.",
                ControlAppearance.Success, new SymbolIcon(SymbolRegular.Save24), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            // The inner exception's message is preferred when there is one.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
            // Recomputes the counters whether the save finished or stopped part way.
            RaiseChanges();
        }
    }

    [RelayCommand]
    private void Discard()
    {
        // Only rows that are currently dirty go back to their saved prices; unedited rows are left
        // alone.
        foreach (var row in _rows.Where(r => r.IsDirty).ToList()) row.ResetToOriginal();
    }
}
