/*
 * Grants a permission button to a role by passing both ids to the role repository. Duplicate
 * assignments and unknown ids are not checked here; they are left to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.AssignButton;

public sealed class AssignButtonHandler : IRequestHandler<AssignButtonCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public AssignButtonHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(AssignButtonCommand request, CancellationToken cancellationToken)
    {
        await _repo.AssignButtonAsync(request.RoleId, request.ButtonId, cancellationToken);
        return Unit.Value;
    }
}
