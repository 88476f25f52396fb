/*
 * Forwards a GetButtonAssignmentsQuery's role and screen ids to the role repository and returns
 * its list of button assignments.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetButtonAssignments;

public sealed class GetButtonAssignmentsHandler
    : IRequestHandler<GetButtonAssignmentsQuery, IReadOnlyList<ButtonAssignmentDto>>
{
    private readonly IRoleRepository _repo;
    public GetButtonAssignmentsHandler(IRoleRepository repo) => _repo = repo;

    /// <summary>
    /// Passes RoleId before ScreenId; both are Guids, so swapping them would still compile.
    /// </summary>
    public Task<IReadOnlyList<ButtonAssignmentDto>> Handle(
        GetButtonAssignmentsQuery request, CancellationToken cancellationToken)
        => _repo.GetButtonAssignmentsAsync(request.RoleId, request.ScreenId, cancellationToken);
}
