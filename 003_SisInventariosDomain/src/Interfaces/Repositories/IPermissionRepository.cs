using SisInventarios.Domain.Entities;

namespace SisInventarios.Domain.Interfaces.Repositories;

/// <summary>
/// Declares read-only permission queries by role: screen and action button names, screen/action
/// pairs, and four boolean role flags returned together as one named tuple.
/// </summary>
public interface IPermissionRepository
{
    Task<IReadOnlyList<string>> GetScreenButtonNamesForRoleAsync(Guid roleId, CancellationToken ct = default);
    Task<IReadOnlyList<string>> GetActionButtonNamesForRoleAsync(Guid roleId, CancellationToken ct = default);
    Task<IReadOnlyList<(string ScreenName, string ActionName)>> GetActionsByScreenForRoleAsync(Guid roleId, CancellationToken ct = default);
    /// <summary>
    /// Keyed by user id instead of role id, unlike the other queries here.
    /// </summary>
    Task<IReadOnlyList<Guid>> GetBranchOfficeIdsForUserAsync(Guid userId, CancellationToken ct = default);
    Task<(bool DeleteSales, bool ViewInventoryBranch, bool ViewSalesBranch, bool ViewInvestedValue)> GetRoleFlagsAsync(Guid roleId, CancellationToken ct = default);
}
