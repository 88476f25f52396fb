/*
 * Creates a permission button on a screen after making sure its button key is not already used on
 * that same screen.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Permissions.CreatePermission;

public sealed class CreatePermissionHandler(IPermissionCrudRepository repo) : IRequestHandler<CreatePermissionCommand, Unit>
{
    public async Task<Unit> Handle(CreatePermissionCommand request, CancellationToken cancellationToken)
    {
        // Null is passed as the id because a new button has none yet. A key that is already taken
        // throws before CreateAsync.
        if (await repo.ButtonNameExistsAsync(request.ButtonName, request.ScreenId, null, cancellationToken))
            throw new InvalidOperationException($"Ya existe un botón con la clave \"{request.ButtonName}\" en esta pantalla.");
        await repo.CreateAsync(request.ScreenId, request.Name, request.Description, request.ButtonName, cancellationToken);
        return Unit.Value;
    }
}
