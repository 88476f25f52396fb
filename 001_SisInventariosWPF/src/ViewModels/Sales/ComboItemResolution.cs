using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SisInventarios.Application.DTOs;

namespace SisInventarios.WPF.ViewModels.Sales;

/// <summary>
/// Resolution state for a single combo component line.
/// For product components, the product is fixed (IsProduct = true).
/// For category components, the cashier selects a product from the category.
/// </summary>
public partial class ComboItemResolution : ObservableObject
{
    public string ItemType { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public int Amount { get; init; } = 1;
    public Guid ReferenceId { get; init; }

    /// <summary>Set for PRODUCTO slugs — pre-resolved product status price.</summary>
    public Guid? FixedProductStatusPriceId { get; init; }

    /// <summary>Set for PRODUCTO slugs — the product ID.</summary>
    public Guid? FixedProductId { get; init; }

    /// <summary>True when this is a fixed product (PRODUCTO slug).</summary>
    public bool IsProduct => ItemType == "PRODUCTO";

    /// <summary>True when this is a category component (CATEGORIA slug).</summary>
    public bool IsCategory => ItemType == "CATEGORIA";

    /// <summary>What the cashier has resolved for this component.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsResolved))]
    [NotifyPropertyChangedFor(nameof(StatusLabel))]
    private AvailableProductDto? _selectedProduct;

    // ── Category search ──────────────────────────────────────────────────────

    /// <summary>Products available for this category.</summary>
    private IReadOnlyList<AvailableProductDto> _allCategoryProducts = [];
    public ObservableCollection<AvailableProductDto> FilteredProducts { get; } = [];

    [ObservableProperty]
    private string _searchText = string.Empty;

    partial void OnSelectedProductChanged(AvailableProductDto? value)
        => OnResolutionChanged?.Invoke();

    partial void OnSearchTextChanged(string value) => FilterProducts();

    /// <summary>Sets the products the cashier can choose from.</summary>
    public void SetCategoryProducts(IReadOnlyList<AvailableProductDto> products)
    {
        _allCategoryProducts = products;
        FilterProducts();
    }

    [RelayCommand]
    private void AutoSelect()
    {
        if (FilteredProducts.Count == 1)
            SelectedProduct = FilteredProducts[0];
    }

    private void FilterProducts()
    {
        FilteredProducts.Clear();
        var tokens = SearchText.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        foreach (var p in _allCategoryProducts)
        {
            if (tokens.Length == 0 || tokens.All(t =>
                p.Code.ToLowerInvariant().Contains(t) ||
                p.Name.ToLowerInvariant().Contains(t)))
                FilteredProducts.Add(p);
        }
    }

    // ── Derived helpers ──────────────────────────────────────────────────────

    /// <summary>True when the component has a product.</summary>
    public bool IsResolved => IsProduct || SelectedProduct != null;

    /// <summary>Human-readable status for the UI card.</summary>
    public string StatusLabel => IsResolved
        ? (IsProduct ? Name : $"{SelectedProduct!.Name} ({SelectedProduct.StatusName})")
        : "Seleccionar producto…";

    /// <summary>Resolved product status price ID.</summary>
    public Guid ResolvedProductStatusPriceId => IsProduct
        ? FixedProductStatusPriceId!.Value
        : SelectedProduct!.ProductStatusPriceId;

    /// <summary>Resolved product ID.</summary>
    public Guid ResolvedProductId => IsProduct ? FixedProductId!.Value : SelectedProduct!.ProductId;

    /// <summary>Fired whenever the selection changes.</summary>
    public Action? OnResolutionChanged { get; set; }
}
