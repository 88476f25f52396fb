/*
 * Immutable record for a payment method, with its quotas carried as a read-only list of
 * PaymentQuotaDto.
 */
namespace SisInventarios.Application.DTOs;

public record PaymentMethodDto(
    Guid                    Id,
    string                  Name,
    string                  Description,
    bool                    HasQuotas,
    bool                    IsEfectivo,
    DateTime?               CreateDate,
    IReadOnlyList<PaymentQuotaDto> Quotas
);
