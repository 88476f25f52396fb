/*
 * Manages screens, which are stored as category permission rows. It lists them, checks that button
 * names are unique, and creates, edits and soft-deletes screens. Rows with State false are hidden
 * from the list and from the uniqueness check, while null counts as active. Creating a screen
 * needs at least one active permission type to exist.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>
/// Pantallas (category_permission). Una pantalla nueva toma el primer tipo de permiso activo.
/// </summary>
public sealed class ScreenRepository : IScreenRepository
{
    private readonly AppDbContext _context;
    public ScreenRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<ScreenDto>> GetAllAsync(CancellationToken ct = default)
        => await _context.CategoryPermissions.AsNoTracking()
            .Where(s => s.State != false)
            .OrderBy(s => s.Name)
            .Select(s => new ScreenDto(s.IdCategoryPermission, s.Name ?? "", s.Description ?? "", s.ButtonName ?? ""))
            .ToListAsync(ct);

    /// <summary>
    /// Button names must be unique among non-deleted screens. Pass the screen's own id when
    /// editing, or null when creating.
    /// </summary>
    public Task<bool> ButtonNameExistsAsync(string buttonName, Guid? excludeId, CancellationToken ct = default)
        => _context.CategoryPermissions.AsNoTracking().AnyAsync(s =>
            s.ButtonName == buttonName && s.State != false &&
            (excludeId == null || s.IdCategoryPermission != excludeId.Value), ct);

    public async Task CreateAsync(string name, string? description, string buttonName, CancellationToken ct = default)
    {
        // The new screen gets the active permission type that sorts first by Name. FirstAsync
        // throws if there is none, and then nothing is added.
        var typeId = await _context.TypePermissions.AsNoTracking()
            .Where(t => t.State != false).OrderBy(t => t.Name).Select(t => t.IdTypePermission).FirstAsync(ct);
        _context.CategoryPermissions.Add(new CategoryPermission
        {
            IdCategoryPermission = Guid.NewGuid(),
            IdTypePermission = typeId,
            Name = name,
            Description = description,
            ButtonName = buttonName,
            State = true
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UpdateAsync(Guid id, string name, string? description, string buttonName, CancellationToken ct = default)
    {
        // An unknown id is ignored. An edit changes neither the permission type nor State.
        var s = await _context.CategoryPermissions.FirstOrDefaultAsync(x => x.IdCategoryPermission == id, ct);
        if (s is null) return;
        s.Name = name;
        s.Description = description;
        s.ButtonName = buttonName;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var s = await _context.CategoryPermissions.FirstOrDefaultAsync(x => x.IdCategoryPermission == id, ct);
        if (s is null) return;
        // Soft delete: afterwards the screen's button name no longer counts in
        // ButtonNameExistsAsync, so it can be used again.
        s.State = false;
        await _context.SaveChangesAsync(ct);
    }
}
