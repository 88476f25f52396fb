/*
 * Declares permission data access grouped by screen: listing, creating and the button-name check
 * take a screen id, while update, delete and GetScreenIdAsync work from the permission id.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IPermissionCrudRepository
{
    /// <summary>
    /// Here screenId is nullable, unlike in create and the button-name check.
    /// </summary>
    Task<IReadOnlyList<PermissionDto>> GetAllActiveAsync(Guid? screenId, CancellationToken ct = default);
    Task<bool> ButtonNameExistsAsync(string buttonName, Guid screenId, Guid? excludeId, CancellationToken ct = default);
    Task CreateAsync(Guid screenId, string name, string? description, string buttonName, CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, string? description, string buttonName, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
    Task<Guid?> GetScreenIdAsync(Guid id, CancellationToken ct = default);
}
