/*
 * Declares listing, lookup, insertion, update and deactivation of Business entities; every method
 * takes an optional cancellation token.
 */
using SisInventarios.Domain.Entities;

namespace SisInventarios.Domain.Interfaces.Repositories;

public interface IBusinessRepository
{
    Task<IReadOnlyList<Business>> GetAllAsync(CancellationToken ct = default);
    Task<Business?> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task AddAsync(Business business, CancellationToken ct = default);
    Task UpdateAsync(Business business, CancellationToken ct = default);
    Task DeactivateAsync(Guid id, CancellationToken ct = default);
}
