/*
 * Lists active permission buttons by forwarding the optional screen id to the repository, which
 * decides what a null screen id returns. The task is returned without awaiting.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Permissions.GetAllPermissions;

public sealed class GetAllPermissionsHandler(IPermissionCrudRepository repo)
    : IRequestHandler<GetAllPermissionsQuery, IReadOnlyList<PermissionDto>>
{
    public Task<IReadOnlyList<PermissionDto>> Handle(GetAllPermissionsQuery request, CancellationToken cancellationToken)
        => repo.GetAllActiveAsync(request.ScreenId, cancellationToken);
}
