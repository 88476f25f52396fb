/*
 * A filter choice pairing an optional id with its display name.
 */
namespace SisInventarios.WPF.ViewModels.PriceConfig;

public record FilterOption(Guid? Id, string Name);
