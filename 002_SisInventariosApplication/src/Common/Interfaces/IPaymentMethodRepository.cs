/*
 * Declares payment method data access following the catalogue pattern: the active list and name
 * check take a business id, followed by create, update and delete.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IPaymentMethodRepository
{
    Task<IReadOnlyList<PaymentMethodDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default);
    /// <summary>
    /// Create and update take the same hasQuotas and isEfectivo flags and a list of
    /// PaymentQuotaInput items; update identifies the row by id instead of business id.
    /// </summary>
    Task CreateAsync(Guid businessId, string name, string? description, bool hasQuotas, bool isEfectivo, IReadOnlyList<PaymentQuotaInput> quotas, CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, string? description, bool hasQuotas, bool isEfectivo, IReadOnlyList<PaymentQuotaInput> quotas, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
