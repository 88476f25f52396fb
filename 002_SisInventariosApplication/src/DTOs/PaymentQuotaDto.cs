/*
 * Immutable record for one payment-method quota, with Id, Amount and Interest.
 */
namespace SisInventarios.Application.DTOs;

public record PaymentQuotaDto(
    Guid Id,
    int  Amount,
    int  Interest
);
