/*
 * Immutable input record with one request line's identifiers, amount and unit price.
 */
namespace SisInventarios.Application.DTOs;

public record RequestLineInput(Guid ProductStatusPriceId, Guid ProductId, int Amount, decimal PriceUnit);
