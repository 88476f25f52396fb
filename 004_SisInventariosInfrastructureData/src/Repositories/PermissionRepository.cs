/*
 * Resolves what a role may see: screen button names, action button names, actions paired with
 * their screen name and the role's flags, plus the branch offices linked to a user. Every query is
 * no-tracking, and wherever State is checked a null counts as active.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>
/// Permisos de un rol activo: pantallas (category_permission), botones (permission) y sucursales del usuario.
/// Un rol desactivado no da pantallas, botones ni banderas.
/// </summary>
public sealed class PermissionRepository : IPermissionRepository
{
    private readonly AppDbContext _context;
    public PermissionRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<string>> GetScreenButtonNamesForRoleAsync(Guid roleId, CancellationToken ct = default)
        => await _context.CategoryPermissionRoles.AsNoTracking()
            .Where(r => r.IdRole == roleId && r.IdRoleNavigation.State != false && r.IdCategoryPermissionNavigation.State != false
                        && r.IdCategoryPermissionNavigation.ButtonName != null)
            .Select(r => r.IdCategoryPermissionNavigation.ButtonName!)
            .Distinct()
            .ToListAsync(ct);

    public async Task<IReadOnlyList<string>> GetActionButtonNamesForRoleAsync(Guid roleId, CancellationToken ct = default)
        => await _context.PermisionRoles.AsNoTracking()
            .Where(r => r.IdRole == roleId && r.IdRoleNavigation.State != false && r.IdPermissionNavigation.State != false
                        && r.IdPermissionNavigation.ButtonName != null)
            .Select(r => r.IdPermissionNavigation.ButtonName!)
            .Distinct()
            .ToListAsync(ct);

    public async Task<IReadOnlyList<(string ScreenName, string ActionName)>> GetActionsByScreenForRoleAsync(Guid roleId, CancellationToken ct = default)
    {
        // Unlike the button-name lists, rows with no button name are kept, duplicates are not
        // removed, and null names become empty strings; the screen's own State is not checked.
        var rows = await _context.PermisionRoles.AsNoTracking()
            .Where(r => r.IdRole == roleId && r.IdRoleNavigation.State != false && r.IdPermissionNavigation.State != false)
            .Select(r => new
            {
                Screen = r.IdPermissionNavigation.IdCategoryPermissionNavigation.Name,
                Action = r.IdPermissionNavigation.ButtonName
            })
            .ToListAsync(ct);
        return rows.Select(r => (r.Screen ?? "", r.Action ?? "")).ToList();
    }

    public async Task<IReadOnlyList<Guid>> GetBranchOfficeIdsForUserAsync(Guid userId, CancellationToken ct = default)
        => await _context.BranchOfficeUsers.AsNoTracking()
            .Where(u => u.IdUser == userId && u.State != false)
            .Select(u => u.IdBranchOffice)
            .Distinct()
            .ToListAsync(ct);

    public async Task<(bool DeleteSales, bool ViewInventoryBranch, bool ViewSalesBranch, bool ViewInvestedValue)> GetRoleFlagsAsync(Guid roleId, CancellationToken ct = default)
    {
        // A missing or deactivated role yields four false flags, and a null flag also reads as
        // false.
        var role = await _context.Roles.AsNoTracking().FirstOrDefaultAsync(r => r.IdRole == roleId && r.State != false, ct);
        return role is null
            ? (false, false, false, false)
            : (role.DeleteSales ?? false, role.ViewInventoryBranch ?? false, role.ViewSalesBranch ?? false, role.ViewInvestedValue ?? false);
    }
}
