/*
 * Declares storage for small boxes, including a bulk balance lookup by branch office and a
 * separate call that records history entries.
 */
using SisInventarios.Domain.Entities;

namespace SisInventarios.Domain.Interfaces.Repositories;

public interface ISmallBoxRepository
{
    Task AddAsync(SmallBox smallBox, CancellationToken ct = default);
    Task<SmallBox?> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task UpdateAsync(SmallBox smallBox, CancellationToken ct = default);
    /// <summary>
    /// Returns a dictionary keyed by branch office id, holding each box's Id and Amount, so one
    /// call covers many branches.
    /// </summary>
    Task<IReadOnlyDictionary<Guid, (Guid Id, decimal Amount)>> GetAmountsByBranchOfficesAsync(IReadOnlyList<Guid> branchOfficeIds, CancellationToken ct = default);
    /// <summary>
    /// Takes an id and a value directly, unlike UpdateAsync, which takes the whole entity.
    /// </summary>
    Task UpdateBalanceAsync(Guid id, decimal newBalance, CancellationToken ct = default);
    Task AddHistoryRecordAsync(Guid smallBoxId, Guid typeSmallBoxId, decimal amount, string? detail, Guid userId, CancellationToken ct = default);
}
