/*
 * Gives a role access to a screen by forwarding both ids to the role repository and returning
 * Unit. The handler makes no check for an existing assignment.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.AssignScreen;

public sealed class AssignScreenHandler : IRequestHandler<AssignScreenCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public AssignScreenHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(AssignScreenCommand request, CancellationToken cancellationToken)
    {
        await _repo.AssignScreenAsync(request.RoleId, request.ScreenId, cancellationToken);
        return Unit.Value;
    }
}
