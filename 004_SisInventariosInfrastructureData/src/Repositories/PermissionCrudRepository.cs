/*
 * Lists and maintains the buttons of each screen, linked to their screen through
 * IdCategoryPermission. Writes save at once. Deletion only sets State to false, which drops the
 * row from the listing and from the button-name check.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>
/// Botones de una pantalla (permission): NameDetail es el nombre, ActionDetail la descripción.
/// </summary>
public sealed class PermissionCrudRepository : IPermissionCrudRepository
{
    private readonly AppDbContext _context;
    public PermissionCrudRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// A null State counts as active, and a null screenId lists the buttons of every screen. Null
    /// names and button names become empty strings.
    /// </summary>
    public async Task<IReadOnlyList<PermissionDto>> GetAllActiveAsync(Guid? screenId, CancellationToken ct = default)
        => await _context.Permissions.AsNoTracking()
            .Where(p => p.State != false && (screenId == null || p.IdCategoryPermission == screenId.Value))
            .OrderBy(p => p.NameDetail)
            .Select(p => new PermissionDto(p.IdPermission, p.IdCategoryPermission, p.IdCategoryPermissionNavigation.Name,
                p.NameDetail ?? "", p.ActionDetail, p.ButtonName ?? "", p.CreateDate))
            .ToListAsync(ct);

    /// <summary>
    /// Uniqueness is per screen, so the same button name may exist on another screen; excludeId
    /// skips the row being edited.
    /// </summary>
    public Task<bool> ButtonNameExistsAsync(string buttonName, Guid screenId, Guid? excludeId, CancellationToken ct = default)
        => _context.Permissions.AsNoTracking().AnyAsync(p =>
            p.ButtonName == buttonName && p.IdCategoryPermission == screenId && p.State != false &&
            (excludeId == null || p.IdPermission != excludeId.Value), ct);

    public Task<Guid?> GetScreenIdAsync(Guid id, CancellationToken ct = default)
        => _context.Permissions.AsNoTracking()
            .Where(p => p.IdPermission == id).Select(p => (Guid?)p.IdCategoryPermission).FirstOrDefaultAsync(ct);

    public async Task CreateAsync(Guid screenId, string name, string? description, string buttonName, CancellationToken ct = default)
    {
        _context.Permissions.Add(new Permission
        {
            IdPermission = Guid.NewGuid(),
            IdCategoryPermission = screenId,
            NameDetail = name,
            ActionDetail = description,
            ButtonName = buttonName,
            CreateDate = DateTime.Now,
            State = true
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UpdateAsync(Guid id, string name, string? description, string buttonName, CancellationToken ct = default)
    {
        // An unknown id returns without saving; the screen is never changed here.
        var p = await _context.Permissions.FirstOrDefaultAsync(x => x.IdPermission == id, ct);
        if (p is null) return;
        p.NameDetail = name;
        p.ActionDetail = description;
        p.ButtonName = buttonName;
        p.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var p = await _context.Permissions.FirstOrDefaultAsync(x => x.IdPermission == id, ct);
        if (p is null) return;
        p.State = false;
        p.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }
}
