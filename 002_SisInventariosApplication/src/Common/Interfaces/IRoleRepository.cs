/*
 * Storage contract for roles of a business. A role has a name, a description and four permission
 * flags: delete sales, view branch inventory, view branch sales, and view invested value. Screens
 * and buttons are assigned to and unassigned from a role one at a time. A name check supports both
 * creating and editing.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IRoleRepository
{
    Task<IReadOnlyList<RoleDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    /// <summary>
    /// Pass the edited role's id as excludeId so its own current name does not count as a
    /// duplicate, as the category and combo update handlers do with their repositories.
    /// </summary>
    Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default);
    Task UpdateAsync(Guid id, string name, string description, bool deleteSales, bool viewInventoryBranch, bool viewSalesBranch,
        bool viewInvestedValue, CancellationToken ct = default);
    /// <summary>
    /// Lists screens with their assignment state for one role.
    /// </summary>
    Task<IReadOnlyList<ScreenAssignmentDto>> GetScreenAssignmentsAsync(Guid roleId, CancellationToken ct = default);
    Task UnassignScreenAsync(Guid roleId, Guid screenId, CancellationToken ct = default);
    /// <summary>
    /// Buttons are listed per role and screen, and each ButtonAssignmentDto's IsAssigned tells
    /// whether the role already has that button.
    /// </summary>
    Task<IReadOnlyList<ButtonAssignmentDto>> GetButtonAssignmentsAsync(Guid roleId, Guid screenId, CancellationToken ct = default);
    Task UnassignButtonAsync(Guid roleId, Guid buttonId, CancellationToken ct = default);
    Task CreateAsync(Guid businessId, string name, string description, bool deleteSales, bool viewInventoryBranch, bool viewSalesBranch,
        bool viewInvestedValue, CancellationToken ct = default);
    Task DeleteAsync(Guid id, CancellationToken ct = default);
    Task AssignScreenAsync(Guid roleId, Guid screenId, CancellationToken ct = default);
    Task AssignButtonAsync(Guid roleId, Guid buttonId, CancellationToken ct = default);
}
