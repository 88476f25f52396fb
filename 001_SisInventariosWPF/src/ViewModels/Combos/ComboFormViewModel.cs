/*
 * Backs a form that builds a bundle's entry list and prices, then sends a create or update request
 * through the mediator. The constructor copies the product options into a filtered view. When
 * given an existing bundle, it fills the backing fields directly and adds that bundle's entries,
 * which puts the form in edit mode. The add commands merge repeated picks into one entry by
 * summing quantities, and every change to the list re-raises the count, entry-error and save
 * flags. Name and price errors appear only after the field was changed or a save was attempted,
 * and the outcome goes back through the supplied callbacks.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Combos.CreateCombo;
using SisInventarios.Application.UseCases.Combos.UpdateCombo;

namespace SisInventarios.WPF.ViewModels.Combos;

public partial class ComboFormViewModel : ObservableObject
{
    [ObservableProperty]
    private string _productSearchText = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _name = string.Empty;

    /// <summary>
    /// Kept as text so partial or invalid input can stay in the box; ParsePrice turns it into a
    /// number wherever one is needed.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowPriceError))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private string _priceText = "0";

    /// <summary>
    /// Parsed only inside SaveAsync; text that fails to parse falls back to the sale price.
    /// </summary>
    [ObservableProperty]
    private string _minimunPriceText = "0";

    /// <summary>
    /// Defaults to one month after the moment the form was created.
    /// </summary>
    [ObservableProperty]
    private DateTime _validDate = DateTime.Now.AddMonths(1);

    [ObservableProperty]
    private ProductStatusPriceOptionDto? _selectedProduct;

    [ObservableProperty]
    private int _productAmount = 1;

    /// <summary>
    /// Guid.Empty means no category is chosen, which AddCategory rejects.
    /// </summary>
    [ObservableProperty]
    private Guid _selectedCategoryId;

    [ObservableProperty]
    private int _categoryAmount = 1;

    public ObservableCollection<ComboItemViewModel> Items { get; } = [];
    public IReadOnlyList<ProductStatusPriceOptionDto> ProductOptions { get; }
    public IReadOnlyList<CategoryDto> Categories { get; }
    /// <summary>
    /// Wraps a private copy of the options and shows only those that pass FilterProduct for the
    /// current search text.
    /// </summary>
    public System.Windows.Data.ListCollectionView ProductOptionsView { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading))]
    [NotifyPropertyChangedFor(nameof(CanSave))]
    private bool _isLoading;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);
    public bool IsNotLoading    => !IsLoading;
    // Validación inline
    private bool _nameTouched;
    private bool _priceTouched;
    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar Combo" : "Nuevo Combo";
    /// <summary>
    /// While the touched flag is false the error stays hidden, so a new form opens without error
    /// marks even though its name is empty.
    /// </summary>
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);
    /// <summary>
    /// Reuses the name flag, so the missing-entries error shows once the name was edited or a save
    /// was tried.
    /// </summary>
    public bool ShowItemsError => _nameTouched && Items.Count == 0;
    public bool ShowPriceError => _priceTouched && ParsePrice() <= 0;
    public int ItemCount => Items.Count;
    /// <summary>
    /// Checks the same conditions as SaveAsync, except the minimum-price comparison, which is only
    /// checked on save.
    /// </summary>
    public bool CanSave => !string.IsNullOrWhiteSpace(Name) && Items.Count > 0 && ParsePrice() > 0 && !IsLoading;
    /// <summary>
    /// Turns a comma into a dot and parses with the invariant culture, so "12,50" and "12.50" both
    /// give 12.50; text that does not parse yields 0, which every caller treats as invalid.
    /// </summary>
    private decimal ParsePrice() =>
        decimal.TryParse(PriceText.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                         System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;

    /// <summary>
    /// Runs only through the property setter, so the constructor's direct field writes in edit mode
    /// leave the touched flags false.
    /// </summary>
    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }

    partial void OnPriceTextChanged(string value)
    {
        _priceTouched = true;
        OnPropertyChanged(nameof(ShowPriceError));
    }

    private readonly IScopedMediator _mediator;
    private readonly Guid            _userId;
    private readonly Guid            _businessId;
    private readonly Guid?           _editId;
    private readonly Action<bool>    _onSaved;
    private readonly Action          _onCancelled;
    private readonly ObservableCollection<ProductStatusPriceOptionDto> _productSource;

    [SuppressMessage("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "MVVMTK0034:Direct field reference to [ObservableProperty] backing field",
        Justification = "Constructor needs to set ReadOnly collections before object is initialized.")]
    public ComboFormViewModel(
        IScopedMediator             mediator,
        Guid                        userId,
        Guid                        businessId,
        IReadOnlyList<ProductStatusPriceOptionDto> productOptions,
        IReadOnlyList<CategoryDto>                 categories,
        ComboDto?                   existing,
        Action<bool>                onSaved,
        Action                      onCancelled)
    {
        _mediator    = mediator;
        _userId      = userId;
        _businessId  = businessId;
        _onSaved     = onSaved;
        _onCancelled = onCancelled;

        ProductOptions      = productOptions;
        Categories          = categories;
        // The filtered view sits on this copy rather than on the list passed in.
        _productSource      = new ObservableCollection<ProductStatusPriceOptionDto>(productOptions);
        ProductOptionsView  = new System.Windows.Data.ListCollectionView(_productSource)
        {
            Filter = FilterProduct
        };

        // Changing an entry's Amount does not fire this handler, which is fine because none of
        // these three values depends on quantities.
        Items.CollectionChanged += (_, _) =>
        {
            OnPropertyChanged(nameof(ItemCount));
            OnPropertyChanged(nameof(ShowItemsError));
            OnPropertyChanged(nameof(CanSave));
        };

        if (existing is not null)
        {
            // Setting this readonly id fixes the form in edit mode for its whole life, since
            // IsEditing and Title read it.
            _editId     = existing.Id;
            _name       = existing.Name;
            // "F2" uses the current culture and may write a comma, for example 1500 becomes
            // "1500,00"; ParsePrice reads this back as 1500.
            _priceText  = existing.Price.ToString("F2");
            _minimunPriceText = existing.MinimunPrice.ToString("F2");
            // A bundle with no stored date gets the same one-month default as a new one.
            _validDate  = existing.ValidDate ?? DateTime.Now.AddMonths(1);

            foreach (var item in existing.Items)
            {
                Items.Add(new ComboItemViewModel
                {
                    ReferenceId = item.ReferenceId,
                    ItemType    = item.ItemType,
                    Name        = item.Name,
                    StatusName  = item.StatusName,
                    CategoryName= item.CategoryName,
                    Amount      = item.Amount
                });
            }
        }
    }

    /// <summary>
    /// Every space-separated search term must appear, ignoring case, in at least one of code, name,
    /// status or category. For example, "coca 500" keeps an option named "Coca" whose code contains
    /// "500".
    /// </summary>
    private bool FilterProduct(object obj)
    {
        if (obj is not ProductStatusPriceOptionDto opt) return false;
        if (string.IsNullOrWhiteSpace(ProductSearchText)) return true;

        var terms = ProductSearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var code = opt.ProductCode.ToLowerInvariant();
        var name = opt.ProductName.ToLowerInvariant();
        var status = opt.StatusName.ToLowerInvariant();
        var cat = opt.CategoryName.ToLowerInvariant();

        return terms.All(t => code.Contains(t) || name.Contains(t) || status.Contains(t) || cat.Contains(t));
    }

    /// <summary>
    /// Re-runs FilterProduct over every option each time the search text changes.
    /// </summary>
    partial void OnProductSearchTextChanged(string value) => ProductOptionsView.Refresh();

    [RelayCommand]
    private void AddProduct()
    {
        if (SelectedProduct is null)
        {
            // When nothing is selected but the search narrowed the list to exactly one option,
            // that option is taken, so typing a search and adding works without clicking.
            if (ProductOptionsView.Count == 1)
                SelectedProduct = ProductOptionsView.Cast<ProductStatusPriceOptionDto>().First();
        }

        if (SelectedProduct is null)
        {
            ErrorMessage = "Seleccioná un producto para agregar.";
            return;
        }

        // Quantities below 1 are raised to 1.
        var quantity = Math.Max(1, ProductAmount);
        // Entries are matched by type and id, so adding a product already present sums the
        // quantities (2 then 3 gives 5) instead of adding a duplicate row.
        var existing = Items.FirstOrDefault(i => i.ItemType == "PRODUCTO" && i.ReferenceId == SelectedProduct.Id);
        if (existing is not null)
        {
            existing.Amount += quantity;
        }
        else
        {
            Items.Add(new ComboItemViewModel
            {
                ReferenceId = SelectedProduct.Id,
                ItemType    = "PRODUCTO",
                Name        = SelectedProduct.ProductName,
                StatusName  = SelectedProduct.StatusName,
                Amount      = quantity
            });
        }

        ErrorMessage    = string.Empty;
        SelectedProduct = null;
        // Clearing the search also refreshes the view back to all options.
        ProductSearchText = string.Empty;
        ProductAmount   = 1;
    }

    [RelayCommand]
    private void AddCategory()
    {
        if (SelectedCategoryId == Guid.Empty)
        {
            ErrorMessage = "Seleccioná una categoría para agregar.";
            return;
        }

        // Quantities below 1 are raised to 1, and a repeated category merges the same way as a
        // repeated product.
        var quantity = Math.Max(1, CategoryAmount);
        var existing = Items.FirstOrDefault(i => i.ItemType == "CATEGORIA" && i.ReferenceId == SelectedCategoryId);
        if (existing is not null)
        {
            existing.Amount += quantity;
        }
        else
        {
            // Throws if the selected id is not in Categories, so the selection must come from that
            // list.
            var cat = Categories.First(c => c.Id == SelectedCategoryId);
            Items.Add(new ComboItemViewModel
            {
                ReferenceId  = SelectedCategoryId,
                ItemType     = "CATEGORIA",
                Name         = cat.Name,
                CategoryName = cat.Name,
                Amount       = quantity
            });
        }

        ErrorMessage         = string.Empty;
        SelectedCategoryId   = Guid.Empty;
        CategoryAmount       = 1;
    }

    [RelayCommand]
    private void RemoveItem(ComboItemViewModel item) => Items.Remove(item);

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Forces all error flags on so a save attempt reveals every empty field, even those never
        // edited.
        _nameTouched = true; _priceTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
        OnPropertyChanged(nameof(ShowItemsError));
        OnPropertyChanged(nameof(ShowPriceError));
        // Returns without a message because the error flags already show the cause; the IsLoading
        // check stops a second send while one is still running.
        if (string.IsNullOrWhiteSpace(Name) || Items.Count == 0 || IsLoading)
            return;

        var price = ParsePrice();
        if (price <= 0)
        {
            ErrorMessage = "El precio de venta no puede ser 0.";
            return;
        }

        if (!decimal.TryParse(MinimunPriceText.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                              System.Globalization.CultureInfo.InvariantCulture, out var minimunPrice))
            minimunPrice = price;
        // A minimum equal to the price is allowed; with a price of 100, a minimum of 120 is
        // rejected.
        if (minimunPrice > price)
        {
            ErrorMessage = "El precio mínimo no puede ser mayor al precio normal.";
            return;
        }

        // Turns CanSave off and IsNotLoading false, which keeps the form disabled while the
        // request runs.
        IsLoading    = true;
        ErrorMessage = string.Empty;

        try
        {
            var items = Items.Select(i => new ComboItemInput(i.ReferenceId, i.ItemType, i.Amount)).ToList();

            if (IsEditing)
            {
                // An update sends no user id, while a create sends no bundle id.
                await _mediator.Send(new UpdateComboCommand(
                    ComboId:      _editId!.Value,
                    BusinessId:   _businessId,
                    Name:         Name.Trim(),
                    Price:        price,
                    MinimunPrice: minimunPrice,
                    ValidDate:    ValidDate,
                    Items:        items));
            }
            else
            {
                await _mediator.Send(new CreateComboCommand(
                    UserId:       _userId,
                    BusinessId:   _businessId,
                    Name:         Name.Trim(),
                    Price:        price,
                    MinimunPrice: minimunPrice,
                    ValidDate:    ValidDate,
                    Items:        items));
            }

            // Reached only when the send did not throw; the callback gets true after an update and
            // false after a create.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // Shows the inner exception's message when one exists, otherwise the outer message.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Runs after both success and failure, so the form is always usable again.
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();
}
