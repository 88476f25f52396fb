/*
 * Forwards a GetScreenAssignmentsQuery's role id to the role repository and returns its list of
 * screen assignments.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetScreenAssignments;

public sealed class GetScreenAssignmentsHandler
    : IRequestHandler<GetScreenAssignmentsQuery, IReadOnlyList<ScreenAssignmentDto>>
{
    private readonly IRoleRepository _repo;
    public GetScreenAssignmentsHandler(IRoleRepository repo) => _repo = repo;

    /// <summary>
    /// The repository task is returned unawaited, so its faults reach the sender.
    /// </summary>
    public Task<IReadOnlyList<ScreenAssignmentDto>> Handle(
        GetScreenAssignmentsQuery request, CancellationToken cancellationToken)
        => _repo.GetScreenAssignmentsAsync(request.RoleId, cancellationToken);
}
