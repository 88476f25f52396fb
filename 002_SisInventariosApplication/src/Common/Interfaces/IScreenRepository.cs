/*
 * Storage contract for screens: list, create, update and delete screens, each with a button name.
 * A uniqueness check on the button name takes an id to skip for the screen being edited.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IScreenRepository
{
    Task<bool> ButtonNameExistsAsync(string buttonName, Guid? excludeId, CancellationToken ct = default);
    Task CreateAsync(string name, string? description, string buttonName, CancellationToken ct = default);
    Task<IReadOnlyList<ScreenDto>> GetAllAsync(CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, string? description, string buttonName, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
}
