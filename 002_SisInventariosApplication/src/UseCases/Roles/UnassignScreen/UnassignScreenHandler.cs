/*
 * Removes a screen from a role by awaiting the role repository's UnassignScreenAsync, then
 * returning MediatR's Unit.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.UnassignScreen;

public sealed class UnassignScreenHandler : IRequestHandler<UnassignScreenCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public UnassignScreenHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(UnassignScreenCommand request, CancellationToken cancellationToken)
    {
        // Awaiting here means repository exceptions propagate from Handle before Unit is returned.
        await _repo.UnassignScreenAsync(request.RoleId, request.ScreenId, cancellationToken);
        return Unit.Value;
    }
}
