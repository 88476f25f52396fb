/*
 * Pairs a stored value with the text shown to the user for one option.
 */
namespace SisInventarios.WPF.ViewModels.WebPortal
{
    public sealed record OffersImageModeOption(string Value, string Display);
}
