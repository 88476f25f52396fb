/*
 * One cart line for a product at a given status price. Identity and catalog limits are fixed when
 * the line is created, while the negotiated unit price and the quantity can be edited, and the
 * totals derived from them are recalculated and announced when they change.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Requests;

public partial class RequestCartItemViewModel : ObservableObject
{
    public Guid ProductStatusPriceId { get; init; }
    public Guid ProductId          { get; init; }
    public string     Code         { get; init; } = string.Empty;
    public string     Name         { get; init; } = string.Empty;
    public string     StatusName   { get; init; } = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SubTotal))]
    [NotifyPropertyChangedFor(nameof(DiscountAmount))]
    [NotifyPropertyChangedFor(nameof(HasDiscount))]
    private decimal _unitPrice;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SubTotal))]
    [NotifyPropertyChangedFor(nameof(DiscountAmount))]
    private int _quantity = 1;

    public int     MaxStock      { get; init; }
    public decimal CatalogPrice  { get; init; }
    public decimal MinimumPrice  { get; init; }

    public decimal SubTotal       => UnitPrice * Quantity;
    /// <summary>
    /// Example: catalog 100, unit 90, quantity 3 gives SubTotal 270 and discount 30; if the unit
    /// price is above the catalog price, the result is negative.
    /// </summary>
    public decimal DiscountAmount => (CatalogPrice - UnitPrice) * Quantity;
    /// <summary>
    /// A unit price of zero does not count as a discount, even when it is below the catalog price.
    /// </summary>
    public bool    HasDiscount    => CatalogPrice > UnitPrice && UnitPrice > 0;
    /// <summary>
    /// N2 uses the current culture's grouping and two decimals, for example Q1,234.50; a catalog
    /// price of zero or less shows a dash.
    /// </summary>
    public string  PriceLabel     => CatalogPrice > 0 ? $"Q{CatalogPrice:N2}" : "—";
    public string  MinPriceLabel  => MinimumPrice > 0 ? $"mín. Q{MinimumPrice:N2}" : "";
}
