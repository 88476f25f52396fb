/*
 * Pairs an optional category id with a display name for product list filtering.
 */
namespace SisInventarios.WPF.ViewModels.Products;

public record CategoryFilterItem(Guid? Id, string Name);
