/*
 * Stores a business's roles and links each role to screens and to buttons. Roles are listed,
 * checked for duplicate names, created, edited and soft-deleted by setting State to false, and
 * every read treats a null State as active. The screen and button lists return every active screen
 * or button with a flag telling whether the given role holds it. The assign and unassign methods
 * add or delete one link row at a time, so each flag can be toggled on its own.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>
/// Roles de la empresa y sus asignaciones: pantallas (category_permission_role) y botones (permision_role).
/// </summary>
public sealed class RoleRepository : IRoleRepository
{
    /// <summary>
    /// The shared context: each write method here ends with its own SaveChangesAsync, except the
    /// two unassign methods, which delete straight in the database through ExecuteDeleteAsync.
    /// </summary>
    private readonly AppDbContext _context;
    public RoleRepository(AppDbContext context) { _context = context; }

    /// <summary>
    /// Only the business's roles whose State is true or null are listed. Null permission flags
    /// become false, so a role with no stored flags reads as having none of them.
    /// </summary>
    public async Task<IReadOnlyList<RoleDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
        => await _context.Roles.AsNoTracking()
            .Where(r => r.IdBussines == businessId && r.State != false)
            .OrderBy(r => r.Name)
            .Select(r => new RoleDto(r.IdRole, r.Name, r.Description, r.DeleteSales ?? false,
                r.ViewInventoryBranch ?? false, r.ViewSalesBranch ?? false, r.ViewInvestedValue ?? false))
            .ToListAsync(ct);

    /// <summary>
    /// Checks for a duplicate name among the business's non-deleted roles. When editing, pass the
    /// role's own id as excludeId so the role does not clash with its own current name.
    /// </summary>
    public Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default)
        => _context.Roles.AsNoTracking().AnyAsync(r =>
            r.Name == name && r.IdBussines == businessId && r.State != false &&
            (excludeId == null || r.IdRole != excludeId.Value), ct);

    public async Task CreateAsync(Guid businessId, string name, string description, bool deleteSales, bool viewInventoryBranch,
        bool viewSalesBranch, bool viewInvestedValue, CancellationToken ct = default)
    {
        // A new role always starts active with a fresh Guid. No uniqueness check happens here;
        // NameExistsAsync is the separate check.
        _context.Roles.Add(new Role
        {
            IdRole = Guid.NewGuid(),
            IdBussines = businessId,
            Name = name,
            Description = description,
            State = true,
            DeleteSales = deleteSales,
            ViewInventoryBranch = viewInventoryBranch,
            ViewSalesBranch = viewSalesBranch,
            ViewInvestedValue = viewInvestedValue
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UpdateAsync(Guid id, string name, string description, bool deleteSales, bool viewInventoryBranch,
        bool viewSalesBranch, bool viewInvestedValue, CancellationToken ct = default)
    {
        // An unknown id is a silent no-op. State is not touched, so an edit never brings back a
        // deleted role.
        var r = await _context.Roles.FirstOrDefaultAsync(x => x.IdRole == id, ct);
        if (r is null) return;
        r.Name = name;
        r.Description = description;
        r.DeleteSales = deleteSales;
        r.ViewInventoryBranch = viewInventoryBranch;
        r.ViewSalesBranch = viewSalesBranch;
        r.ViewInvestedValue = viewInvestedValue;
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        // Soft delete: the row stays with State false. It then drops out of GetAllActiveAsync and
        // NameExistsAsync, so its name can be used again.
        var r = await _context.Roles.FirstOrDefaultAsync(x => x.IdRole == id, ct);
        if (r is null) return;
        r.State = false;
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Lists every active screen, not only the assigned ones. The assigned flag is true when any
    /// link row exists for this role, and null texts become empty strings.
    /// </summary>
    public async Task<IReadOnlyList<ScreenAssignmentDto>> GetScreenAssignmentsAsync(Guid roleId, CancellationToken ct = default)
        => await _context.CategoryPermissions.AsNoTracking()
            .Where(s => s.State != false)
            .OrderBy(s => s.Name)
            .Select(s => new ScreenAssignmentDto(s.IdCategoryPermission, s.Name ?? "", s.Description ?? "", s.ButtonName ?? "",
                s.CategoryPermissionRoles.Any(a => a.IdRole == roleId)))
            .ToListAsync(ct);

    public async Task AssignScreenAsync(Guid roleId, Guid screenId, CancellationToken ct = default)
    {
        // Returns early if the link already exists, so assigning twice still leaves a single row.
        if (await _context.CategoryPermissionRoles.AnyAsync(a => a.IdRole == roleId && a.IdCategoryPermission == screenId, ct))
            return;
        _context.CategoryPermissionRoles.Add(new CategoryPermissionRole
        {
            IdCategoryPermissionRole = Guid.NewGuid(),
            IdRole = roleId,
            IdCategoryPermission = screenId,
            CreateDate = DateTime.Now
        });
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Deletes the matching link rows in the database without loading them. Zero matches is not an
    /// error, and entities already tracked by this context are not updated.
    /// </summary>
    public async Task UnassignScreenAsync(Guid roleId, Guid screenId, CancellationToken ct = default)
        => await _context.CategoryPermissionRoles
            .Where(a => a.IdRole == roleId && a.IdCategoryPermission == screenId)
            .ExecuteDeleteAsync(ct);

    /// <summary>
    /// Lists only the active buttons of the given screen, each flagged by whether this role holds
    /// it. Whether the role holds the screen itself is not checked here.
    /// </summary>
    public async Task<IReadOnlyList<ButtonAssignmentDto>> GetButtonAssignmentsAsync(Guid roleId, Guid screenId, CancellationToken ct = default)
        => await _context.Permissions.AsNoTracking()
            .Where(p => p.IdCategoryPermission == screenId && p.State != false)
            .OrderBy(p => p.NameDetail)
            .Select(p => new ButtonAssignmentDto(p.IdPermission, p.NameDetail ?? "", p.ButtonName ?? "",
                p.PermisionRoles.Any(a => a.IdRole == roleId)))
            .ToListAsync(ct);

    public async Task AssignButtonAsync(Guid roleId, Guid buttonId, CancellationToken ct = default)
    {
        // The same idempotent guard as AssignScreenAsync, applied to the button link table.
        if (await _context.PermisionRoles.AnyAsync(a => a.IdRole == roleId && a.IdPermission == buttonId, ct))
            return;
        _context.PermisionRoles.Add(new PermisionRole
        {
            IdPermissionRole = Guid.NewGuid(),
            IdRole = roleId,
            IdPermission = buttonId,
            CreateDate = DateTime.Now
        });
        await _context.SaveChangesAsync(ct);
    }

    public async Task UnassignButtonAsync(Guid roleId, Guid buttonId, CancellationToken ct = default)
        => await _context.PermisionRoles
            .Where(a => a.IdRole == roleId && a.IdPermission == buttonId)
            .ExecuteDeleteAsync(ct);
}
