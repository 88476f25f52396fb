/*
 * Holds one bundle entry, a product or a category, with its display names; only the quantity
 * raises change notifications for the bound view.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SisInventarios.WPF.ViewModels.Combos;

public partial class ComboItemViewModel : ObservableObject
{
    public Guid ReferenceId { get; set; }
    public string ItemType { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string? StatusName { get; set; }
    public string? CategoryName { get; set; }

    [ObservableProperty]
    private int _amount = 1;
}
