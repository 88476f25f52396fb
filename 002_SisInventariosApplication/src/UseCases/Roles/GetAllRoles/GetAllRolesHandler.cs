/*
 * Answers a GetAllRolesQuery by passing its BusinessId to the role repository's GetAllActiveAsync.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetAllRoles;

public sealed class GetAllRolesHandler : IRequestHandler<GetAllRolesQuery, IReadOnlyList<RoleDto>>
{
    private readonly IRoleRepository _repo;
    public GetAllRolesHandler(IRoleRepository repo) => _repo = repo;

    /// <summary>
    /// Returns the repository task directly without awaiting, so any exception surfaces to the
    /// MediatR sender.
    /// </summary>
    public Task<IReadOnlyList<RoleDto>> Handle(GetAllRolesQuery request, CancellationToken cancellationToken)
        => _repo.GetAllActiveAsync(request.BusinessId, cancellationToken);
}
