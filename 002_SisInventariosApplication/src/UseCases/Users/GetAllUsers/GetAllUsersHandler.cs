/*
 * Lists a business's users as UserDto items, each with its role name and branch office ids. Roles
 * are read once into a lookup, while branch offices are fetched user by user.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Users.GetAllUsers;

public sealed class GetAllUsersHandler(
    IUserRepository userRepo,
    IRoleRepository roleRepo,
    IPermissionRepository permissionRepo
) : IRequestHandler<GetAllUsersQuery, IReadOnlyList<UserDto>>
{
    public async Task<IReadOnlyList<UserDto>> Handle(GetAllUsersQuery request, CancellationToken cancellationToken)
    {
        var users = await userRepo.GetByBusinessIdAsync(request.BusinessId, cancellationToken);
        // This maps role id to name. Only active roles of the business are loaded, so a user whose
        // role is not among them gets a null role name.
        var roles = (await roleRepo.GetAllActiveAsync(request.BusinessId, cancellationToken)).ToDictionary(r => r.Id, r => r.Name);
        var result = new List<UserDto>();
        foreach (var u in users)
        {
            // This is one repository call per user, so the number of branch lookups grows with the
            // number of users.
            var branches = await permissionRepo.GetBranchOfficeIdsForUserAsync(u.Id, cancellationToken);
            // Examples: a null RoleId gives a null role name, and a RoleId found in the lookup
            // gives that role's name.
            result.Add(new UserDto(u.Id, u.UserName, u.FirstName, u.LastName, u.FullName, u.Email, u.Phone, u.Address,
                u.RoleId, u.RoleId is { } r && roles.TryGetValue(r, out var name) ? name : null, u.IsSysAdmin, branches));
        }
        return result.AsReadOnly();
    }
}
