/*
 * Carries a user's screen and action permissions, allowed branch ids and four capability flags,
 * matching the parameters of ICurrentUserService.SetPermissions one for one and in the same order.
 */
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Enums;

namespace SisInventarios.Application.DTOs.Auth;

public sealed record UserPermissionsDto(
    IReadOnlyList<string> ScreenButtonNames,
    IReadOnlyList<string> ActionButtonNames,
    IReadOnlyList<(string Permission, string Screen)> ActionsByScreen,
    IReadOnlyList<Guid> BranchOfficeIds,
    bool CanDeleteSales,
    bool CanViewInventoryBranch,
    bool CanViewSalesBranch,
    bool CanViewInvestedValue);
