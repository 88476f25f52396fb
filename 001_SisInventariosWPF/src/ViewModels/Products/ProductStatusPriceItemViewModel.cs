/*
 * Holds one status's price and minimum price for a product, fixed once created, and turns both
 * into display text.
 */
namespace SisInventarios.WPF.ViewModels.Products;

/// <summary>
/// Representa un item de la lista de precios por estatus del producto.
/// </summary>
public class ProductStatusPriceItemViewModel
{
    /// <summary>
    /// Id del ProductPrice existente (null si es nuevo).
    /// </summary>
    public Guid? Id { get; init; }

    /// <summary>
    /// Id del estatus del producto.
    /// </summary>
    public Guid ProductStatusId { get; init; }

    /// <summary>
    /// Nombre del estatus (para mostrar).
    /// </summary>
    public string StatusName { get; init; } = string.Empty;

    /// <summary>
    /// Precio del producto en este estatus.
    /// </summary>
    public decimal Price { get; init; }

    /// <summary>
    /// Precio mínimo permitido para este estatus.
    /// </summary>
    public decimal MinimunPrice { get; init; }

    /// <summary>
    /// "N2" formats with two decimals and group separators in the current culture; for example,
    /// 1234.5 shows as "1,234.50" under en-US.
    /// </summary>
    public string PriceLabel => Price.ToString("N2");
    /// <summary>
    /// Uses the same format, so both columns line up.
    /// </summary>
    public string MinPriceLabel => MinimunPrice.ToString("N2");
}
