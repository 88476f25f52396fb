/*
 * Holds one product or category entry of a bundle in the form. Its identity and display data are
 * fixed when the entry is created, while the amount stays editable, and changing the amount also
 * refreshes its quantity label.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Combos;

/// <summary>
/// Representa un item (producto o categoría) dentro de la composición de un combo en el formulario.
/// Se usa en el ComboBoxItem y en la lista de items seleccionados.
/// </summary>
public partial class ComboItemViewModel : ObservableObject
{
    public Guid ReferenceId { get; init; }
    public string ItemType { get; init; } = string.Empty; // "PRODUCTO" | "CATEGORIA"
    public string Name { get; init; } = string.Empty;
    public string? StatusName { get; init; }
    public string? CategoryName { get; init; }

    /// <summary>
    /// Starts at 1. The generated Amount property also raises change for AmountLabel, so the label
    /// follows every edit.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AmountLabel))]
    private int _amount = 1;

    // ── Propiedades calculadas ────────────────────────────────────────────────
    public bool IsProduct => ItemType == "PRODUCTO";

    public string TypeLabel => IsProduct ? "Producto" : "Categoría";

    /// <summary>
    /// Only a product with a status gets the suffix, so name N and status S give "N (S)".
    /// Categories always show the bare name.
    /// </summary>
    public string DisplayName =>
        IsProduct && !string.IsNullOrEmpty(StatusName)
            ? $"{Name} ({StatusName})"
            : Name;

    /// <summary>
    /// For example, an amount of 1 gives "1 unidad" and an amount of 3 gives "3 unidades".
    /// </summary>
    public string AmountLabel => Amount == 1 ? "1 unidad" : $"{Amount} unidades";
}
