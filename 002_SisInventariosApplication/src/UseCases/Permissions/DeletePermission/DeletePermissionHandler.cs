/*
 * Deletes a permission button by passing its id straight to the repository and returning Unit. The
 * handler makes no existence or usage check.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Permissions.DeletePermission;

public sealed class DeletePermissionHandler(IPermissionCrudRepository repo) : IRequestHandler<DeletePermissionCommand, Unit>
{
    public async Task<Unit> Handle(DeletePermissionCommand request, CancellationToken cancellationToken)
    {
        await repo.DeleteAsync(request.Id, cancellationToken);
        return Unit.Value;
    }
}
