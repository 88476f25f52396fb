/*
 * Removes a button from a role by awaiting the role repository's UnassignButtonAsync, then
 * returning MediatR's Unit.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.UnassignButton;

public sealed class UnassignButtonHandler : IRequestHandler<UnassignButtonCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public UnassignButtonHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(UnassignButtonCommand request, CancellationToken cancellationToken)
    {
        await _repo.UnassignButtonAsync(request.RoleId, request.ButtonId, cancellationToken);
        // Unit.Value signals completion, since the command carries no result payload.
        return Unit.Value;
    }
}
