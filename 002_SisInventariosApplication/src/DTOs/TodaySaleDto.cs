/*
 * Positional record for one sale, with all payment methods held in a single string rather than a
 * list.
 */
namespace SisInventarios.Application.DTOs;

public record TodaySaleDto(
    Guid BillId,
    string BillNumber,
    string CustomerName,
    decimal Total,
    DateTime CreateDate,
    string PaymentMethods);
