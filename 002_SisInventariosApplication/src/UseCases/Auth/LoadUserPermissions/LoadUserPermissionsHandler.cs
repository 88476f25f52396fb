/*
 * Builds a role's permission set: screen names, action names, actions paired with their screen,
 * the user's branch office IDs and four role flags. With no role it returns an all-empty,
 * all-false set without calling the repository.
 */
using MediatR;
using SisInventarios.Application.DTOs.Auth;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Auth.LoadUserPermissions;

public sealed class LoadUserPermissionsHandler : IRequestHandler<LoadUserPermissionsQuery, UserPermissionsDto>
{
    private readonly IPermissionRepository _permissions;

    public LoadUserPermissionsHandler(IPermissionRepository permissions)
        => _permissions = permissions;

    public async Task<UserPermissionsDto> Handle(LoadUserPermissionsQuery request, CancellationToken cancellationToken)
    {
        // A user without a role gets no permissions at all, even though branch IDs are looked up
        // by user.
        if (request.RoleId is null)
            return Empty();

        var roleId = request.RoleId.Value;
        // The five repository calls run one after another, each awaited before the next starts.
        var screens = await _permissions.GetScreenButtonNamesForRoleAsync(roleId, cancellationToken);
        var actions = await _permissions.GetActionButtonNamesForRoleAsync(roleId, cancellationToken);
        var actionsByScreen = await _permissions.GetActionsByScreenForRoleAsync(roleId, cancellationToken);
        var branches = await _permissions.GetBranchOfficeIdsForUserAsync(request.UserId, cancellationToken);
        var (deleteSales, viewInventoryBranch, viewSalesBranch, viewInvestedValue) = await _permissions.GetRoleFlagsAsync(roleId, cancellationToken);

        // Repository pairs are projected to (ActionName, ScreenName) tuples, with the action
        // first.
        return new UserPermissionsDto(screens, actions, actionsByScreen.Select(a => (a.ActionName, a.ScreenName)).ToList(), branches,
            deleteSales, viewInventoryBranch, viewSalesBranch, viewInvestedValue);
    }

    private static UserPermissionsDto Empty()
        => new(
            Array.Empty<string>(),
            Array.Empty<string>(),
            Array.Empty<(string,string)>(),
            Array.Empty<Guid>(),
            false, false, false, false);
}
