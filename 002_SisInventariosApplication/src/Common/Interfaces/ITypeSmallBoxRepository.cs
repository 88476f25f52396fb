/*
 * Lookups for small-box types: the active list, one type by id (nullable result), and the id of
 * the adjustment type.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface ITypeSmallBoxRepository
{
    Task<IReadOnlyList<TypeSmallBoxDto>> GetAllActiveAsync(CancellationToken ct = default);
    Task<TypeSmallBoxDto?> GetByIdAsync(Guid id, CancellationToken ct = default);
    Task<Guid> GetAdjustmentTypeAsync(CancellationToken ct = default);
}
