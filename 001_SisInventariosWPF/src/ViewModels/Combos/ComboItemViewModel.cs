/*
 * Holds one bundle entry, a product or a category, with its display names; only the quantity
 * raises change notifications for the bound view.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Combos;

public partial class ComboItemViewModel : ObservableObject
{
    public Guid ReferenceId { get; init; }
    public string ItemType { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public string? StatusName { get; init; }
    public string? CategoryName { get; init; }
}
