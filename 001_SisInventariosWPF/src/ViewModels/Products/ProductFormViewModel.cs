/*
 * Backs a form that creates or edits a product. The constructor fills the fields either from an
 * existing product (edit mode) or from an optional preselected category. A price sub-form collects
 * status and price pairs into PriceItems. SaveAsync checks the required fields, sends an update or
 * create command through the mediator, and then calls back to the owner. The generated
 * property-change hooks mark fields as touched, so the Show*Error flags stay false until the user
 * edits a field or tries to save.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Application.UseCases.Products.CreateProduct;
using SisInventarios.Application.UseCases.Products.UpdateProduct;

namespace SisInventarios.WPF.ViewModels.Products;

public partial class ProductFormViewModel : ObservableObject
{
    private readonly IScopedMediator _mediator;
    /// <summary>
    /// Null means create mode. IsEditing, Title and SaveAsync's choice of command all depend on it.
    /// </summary>
    private readonly Guid? _editId;
    /// <summary>
    /// Receives true after an existing product was updated and false after a new one was created.
    /// </summary>
    private readonly Action<bool> _onSaved;
    private readonly Action _onCancelled;

    public IReadOnlyList<CategoryDto> Categories { get; }
    public IReadOnlyList<ProductStatusDto> ProductStatuses { get; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowCategoryError), nameof(CanSave))]
    private Guid _categoryId;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowCodeError), nameof(CanSave))]
    private string _code = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowNameError), nameof(CanSave))]
    private string _name = string.Empty;

    [ObservableProperty]
    private string _description = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowAddStatusError))]
    private Guid _addStatusId;

    /// <summary>
    /// Kept as text so the entry fields can hold any input. AddPriceItem parses it later and falls
    /// back to 0.
    /// </summary>
    [ObservableProperty]
    private string _addPrice = "0";

    [ObservableProperty]
    private string _addMinimunPrice = "0";

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasErrorMessage))]
    private string _errorMessage = string.Empty;

    public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotLoading), nameof(CanSave))]
    private bool _isLoading;

    public bool IsNotLoading => !IsLoading;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotAddingPrice))]
    private bool _isAddingPrice;

    public bool IsNotAddingPrice => !IsAddingPrice;

    public ObservableCollection<ProductStatusPriceItemViewModel> PriceItems { get; } = [];

    public bool IsEditing => _editId.HasValue;
    public string Title => IsEditing ? "Editar Producto" : "Nuevo Producto";
    /// <summary>
    /// Not tied to the collection's change events, so every add or remove raises this notification
    /// by hand.
    /// </summary>
    public bool HasPrices => PriceItems.Count > 0;

    // Error display — only show after user has interacted with the field
    private bool _categoryTouched;
    public bool ShowCategoryError => _categoryTouched && CategoryId == Guid.Empty;

    private bool _codeTouched;
    public bool ShowCodeError => _codeTouched && string.IsNullOrWhiteSpace(Code);

    private bool _nameTouched;
    public bool ShowNameError => _nameTouched && string.IsNullOrWhiteSpace(Name);

    private bool _addStatusTouched;
    public bool ShowAddStatusError => _addStatusTouched && AddStatusId == Guid.Empty;

    public ProductFormViewModel(
        IScopedMediator mediator,
        Guid businessId,
        IReadOnlyList<CategoryDto> categories,
        IReadOnlyList<ProductStatusDto> productStatuses,
        ProductDto? existing,
        Action<bool> onSaved,
        Action onCancelled,
        Guid? preselectedCategoryId = null)
    {
        _mediator = mediator;
        _onSaved = onSaved;
        _onCancelled = onCancelled;
        Categories = categories;
        ProductStatuses = productStatuses;

        // The backing fields are assigned directly rather than through the properties. This skips
        // the OnXChanged hooks, so a loaded product starts with no field touched and no errors
        // shown.
        if (existing is not null)
        {
            _editId = existing.Id;
            _categoryId = existing.CategoryId;
            _code = existing.Code;
            _name = existing.Name;
            _description = existing.Description ?? string.Empty;
            // Loaded items keep their stored Id, but SaveAsync sends only the status and the two
            // prices.
            foreach (var p in existing.Prices)
                PriceItems.Add(new ProductStatusPriceItemViewModel
                {
                    Id = p.Id,
                    ProductStatusId = p.ProductStatusId,
                    StatusName = p.ProductStatusName,
                    Price = p.Price,
                    MinimunPrice = p.MinimunPrice
                });
        }
        else if (preselectedCategoryId.HasValue)
        {
            var catId = preselectedCategoryId.Value;
            // An empty Guid is ignored and the category stays unset.
            if (catId != Guid.Empty) _categoryId = catId;
        }
    }

    [RelayCommand]
    private void StartAddPrice()
    {
        IsAddingPrice = true;
    }

    [RelayCommand]
    private void CancelAddPrice()
    {
        IsAddingPrice = false;
        AddStatusId = Guid.Empty;
        AddPrice = "0";
        AddMinimunPrice = "0";
        // Resetting AddStatusId above fires OnAddStatusIdChanged, which sets the touched flag
        // again, so the flag must be cleared after that assignment.
        _addStatusTouched = false;
        ErrorMessage = string.Empty;
        OnPropertyChanged(nameof(ShowAddStatusError));
    }

    [RelayCommand]
    private void AddPriceItem()
    {
        // Marking the status touched first makes its error appear when Add is pressed with no
        // status chosen.
        _addStatusTouched = true;
        OnPropertyChanged(nameof(ShowAddStatusError));

        if (AddStatusId == Guid.Empty) return;

        // Each status may have only one price. A duplicate shows ErrorMessage and leaves the
        // sub-form open with its inputs.
        if (PriceItems.Any(p => p.ProductStatusId == AddStatusId))
        {
            ErrorMessage = "Ya existe un precio configurado para ese estado.";
            return;
        }

        // Commas become dots and the text is parsed with the invariant culture, so "12,50" and
        // "12.50" both give 12.50. Text that fails to parse becomes 0 instead of raising an error.
        if (!decimal.TryParse(AddPrice.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out decimal price))
            price = 0;

        if (!decimal.TryParse(AddMinimunPrice.Replace(',', '.'), System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out decimal minPrice))
            minPrice = 0;

        // First throws when no status matches, so AddStatusId must be one of ProductStatuses.
        var status = ProductStatuses.First(s => s.Id == AddStatusId);

        PriceItems.Add(new ProductStatusPriceItemViewModel
        {
            ProductStatusId = AddStatusId,
            StatusName = status.Name,
            Price = price,
            MinimunPrice = minPrice
        });

        OnPropertyChanged(nameof(HasPrices));
        ErrorMessage = string.Empty;

        IsAddingPrice = false;
        AddStatusId = Guid.Empty;
        AddPrice = "0";
        AddMinimunPrice = "0";
        // Must come after the AddStatusId reset, because that reset's change hook marks the status
        // touched again.
        _addStatusTouched = false;
        OnPropertyChanged(nameof(ShowAddStatusError));
    }

    [RelayCommand]
    private void RemovePrice(ProductStatusPriceItemViewModel item)
    {
        PriceItems.Remove(item);
        OnPropertyChanged(nameof(HasPrices));
    }

    [RelayCommand]
    private async Task SaveAsync()
    {
        // Marking all three required fields touched shows every missing-field error on the first
        // save attempt, even for fields that were never edited.
        _categoryTouched = true;
        _codeTouched = true;
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowCategoryError));
        OnPropertyChanged(nameof(ShowCodeError));
        OnPropertyChanged(nameof(ShowNameError));
        // CanSave includes IsLoading, so a second save started while one is still running returns
        // here.
        if (!CanSave) return;

        IsLoading = true;
        ErrorMessage = string.Empty;
        try
        {
            // Code and Name are trimmed below, and a blank Description is sent as null.
            var prices = PriceItems.Select(p => new ProductStatusPriceInput(
                p.ProductStatusId,
                p.Price,
                p.MinimunPrice)).ToList();

            if (IsEditing)
            {
                await _mediator.Send(new UpdateProductCommand(
                    _editId!.Value,
                    CategoryId,
                    Code.Trim(),
                    Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    prices));
            }
            else
            {
                await _mediator.Send(new CreateProductCommand(
                    CategoryId,
                    Code.Trim(),
                    Name.Trim(),
                    string.IsNullOrWhiteSpace(Description) ? null : Description.Trim(),
                    prices));
            }

            // Runs only when the mediator call finished without throwing.
            _onSaved(IsEditing);
        }
        catch (Exception ex)
        {
            // The inner exception's message is preferred when there is one, since it can hold the
            // more specific cause.
            ErrorMessage = ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            // Cleared in finally so CanSave can become true again after either success or failure.
            IsLoading = false;
        }
    }

    [RelayCommand]
    private void Cancel() => _onCancelled();

    public bool CanSave =>
        CategoryId != Guid.Empty
        && !string.IsNullOrWhiteSpace(Code)
        && !string.IsNullOrWhiteSpace(Name)
        && !IsLoading;

    /// <summary>
    /// The toolkit calls this only when the value actually changes. Any new category, even an empty
    /// one, marks the field touched.
    /// </summary>
    partial void OnCategoryIdChanged(Guid value)
    {
        _categoryTouched = true;
        OnPropertyChanged(nameof(ShowCategoryError));
    }

    partial void OnCodeChanged(string value)
    {
        _codeTouched = true;
        OnPropertyChanged(nameof(ShowCodeError));
    }

    partial void OnNameChanged(string value)
    {
        _nameTouched = true;
        OnPropertyChanged(nameof(ShowNameError));
    }

    /// <summary>
    /// Any status change marks the field touched, which is why the resets in CancelAddPrice and
    /// AddPriceItem clear the flag afterwards.
    /// </summary>
    partial void OnAddStatusIdChanged(Guid value)
    {
        _addStatusTouched = true;
        OnPropertyChanged(nameof(ShowAddStatusError));
    }
}
