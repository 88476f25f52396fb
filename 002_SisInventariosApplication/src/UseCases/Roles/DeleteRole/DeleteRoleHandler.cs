/*
 * Deletes a role by forwarding its id to the role repository and returning Unit. The handler makes
 * no checks of its own, such as for users still holding the role.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.DeleteRole;

public sealed class DeleteRoleHandler : IRequestHandler<DeleteRoleCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public DeleteRoleHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(DeleteRoleCommand request, CancellationToken cancellationToken)
    {
        await _repo.DeleteAsync(request.Id, cancellationToken);
        return Unit.Value;
    }
}
