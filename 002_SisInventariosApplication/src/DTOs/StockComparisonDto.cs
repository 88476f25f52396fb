/*
 * Holds one product's requested, available and remaining stock for one state.
 */
namespace SisInventarios.Application.DTOs;

/// <summary>
/// Compara la cantidad solicitada de un producto con el stock disponible.
/// </summary>
public record StockComparisonDto(
    string ProductName,
    string StatusName,
    int Requested,
    int Available,
    int Remaining)
{
    /// <summary>
    /// Remaining is passed in, not computed here; a negative value flags a shortage, while exactly
    /// zero does not.
    /// </summary>
    public bool IsInsufficient => Remaining < 0;
}
