/*
 * Holds one product's price and minimum price for editing, plus a snapshot of the last saved
 * values that IsDirty compares against. The constructor fills both the snapshot and the current
 * values. MarkClean moves the snapshot to the current values after a save. ResetToOriginal copies
 * the snapshot back through the setters.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.PriceConfig;

public partial class EditablePrice : ObservableObject
{
    public Guid ProductId { get; }
    public Guid CategoryId { get; }
    public string CategoryName { get; }
    public string Code { get; }
    public string ProductName { get; }
    public string Description { get; }
    public Guid StatusId { get; }
    public string StatusName { get; }

    /// <summary>
    /// The snapshot that IsDirty compares against; only the constructor and MarkClean change it,
    /// and it raises no change notice of its own.
    /// </summary>
    private decimal _originalPrice;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsDirty))]
    private decimal _price;

    private decimal _originalMinPrice;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsDirty))]
    private decimal _minimunPrice;

    public decimal OriginalPrice => _originalPrice;
    public decimal OriginalMinPrice => _originalMinPrice;
    /// <summary>
    /// Example: a row loaded at 10 and 8 becomes dirty when Price is set to 12, and clean again
    /// when it is set back to 10, without any reset.
    /// </summary>
    public bool IsDirty => Price != _originalPrice || MinimunPrice != _originalMinPrice;

    public EditablePrice(
        Guid productId,
        Guid categoryId,
        string categoryName,
        string code,
        string productName,
        string description,
        Guid statusId,
        string statusName,
        decimal price,
        decimal minimunPrice)
    {
        ProductId = productId;
        CategoryId = categoryId;
        CategoryName = categoryName;
        Code = code;
        ProductName = productName;
        Description = description;
        StatusId = statusId;
        StatusName = statusName;
        // Writing the fields directly skips change notices, which no one can be listening to yet
        // while the object is being built.
        _price = price;
        _minimunPrice = minimunPrice;
        _originalPrice = price;
        _originalMinPrice = minimunPrice;
    }

    public void MarkClean()
    {
        _originalPrice = Price;
        _originalMinPrice = MinimunPrice;
        // Needed because updating the snapshot fields raises no notice, so bound views would
        // otherwise keep showing the row as changed.
        OnPropertyChanged(nameof(IsDirty));
    }

    public void ResetToOriginal()
    {
        // Goes through the setters so each value raises its own change and the IsDirty notice.
        Price = _originalPrice;
        MinimunPrice = _originalMinPrice;
    }
}
