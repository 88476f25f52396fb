using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Sales;

public partial class CartItemViewModel : ObservableObject
{
    // Identificadores del producto (inmutables)
    public Guid ProductStatusPriceId { get; init; }
    public Guid ProductId { get; init; }
    public string Code { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public string StatusName { get; init; } = string.Empty;

    // Origen combo (null = producto individual)
    public Guid? ComboId         { get; init; }
    public Guid? ComboInstanceId { get; init; }  // distingue instancias del mismo combo
    public string ComboName { get; init; } = string.Empty;
    public bool IsFromCombo => ComboId.HasValue;
    public bool IsComboLeader { get; set; }  // líder del combo

    // Precios y control de editabilidad
    public decimal CatalogPrice { get; init; }   // precio de catálogo
    public decimal MinimunPrice { get; init; }   // 0 = sin validación de precio mínimo

    // Estado editable de la línea
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SubTotal))]
    [NotifyPropertyChangedFor(nameof(DiscountAmount))]
    [NotifyPropertyChangedFor(nameof(HasDiscount))]
    [NotifyPropertyChangedFor(nameof(IsBelowMin))]
    private decimal _unitPrice;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SubTotal))]
    [NotifyPropertyChangedFor(nameof(DiscountAmount))]
    private int _quantity = 1;

    public decimal SubTotal => UnitPrice * Quantity;

    public decimal DiscountAmount => (CatalogPrice - UnitPrice) * Quantity;

    /// <summary>True cuando el precio unitario está por debajo del precio de catálogo.</summary>
    public bool HasDiscount => CatalogPrice > UnitPrice;

    /// <summary>Precio inferior al mínimo.</summary>
    public bool IsBelowMin => MinimunPrice > 0 && UnitPrice < MinimunPrice;

    public bool HasMinimumPrice => MinimunPrice > 0;

    public string MinPriceLabel => MinimunPrice > 0 ? $"mín. Q{MinimunPrice:N2}" : string.Empty;

    // Disponibilidad — stock total de la línea
    public int MaxStock { get; init; }
    public int StockQuantity { get; init; }

    // Origen de la línea
    public bool IsFromRequest { get; init; }
    public bool IsFromChange { get; init; }
    public string StockLabel => $"Stock: {MaxStock}";
}

/// <summary>
/// Agrupa las líneas de un combo para el panel de carrito.
/// Expone Items directamente para que el binding WPF traiga la propagación de
/// INotifyPropertyChanged de cada CartItemViewModel.
/// </summary>
public record ComboGroupDisplay(
    string ComboName,
    Guid InstanceId,
    IReadOnlyList<CartItemViewModel> Items)
{
    public decimal Total => Items.Sum(i => i.SubTotal);
}
