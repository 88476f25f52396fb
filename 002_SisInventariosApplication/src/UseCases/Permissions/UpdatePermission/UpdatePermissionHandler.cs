/*
 * Updates a permission button. It first reads which screen the button belongs to, so that the
 * button-key uniqueness check runs within that screen.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Permissions.UpdatePermission;

public sealed class UpdatePermissionHandler(IPermissionCrudRepository repo) : IRequestHandler<UpdatePermissionCommand, Unit>
{
    public async Task<Unit> Handle(UpdatePermissionCommand request, CancellationToken cancellationToken)
    {
        // The command carries no screen id, so it is looked up here. A null result means the
        // button does not exist and throws before any check or write.
        var screenId = await repo.GetScreenIdAsync(request.Id, cancellationToken)
            ?? throw new InvalidOperationException($"Botón {request.Id} no encontrado.");
        // The button's own id is passed so that keeping its current key is not a conflict; only
        // another button on the same screen with that key throws.
        if (await repo.ButtonNameExistsAsync(request.ButtonName, screenId, request.Id, cancellationToken))
            throw new InvalidOperationException($"Ya existe un botón con la clave \"{request.ButtonName}\" en esta pantalla.");
        await repo.UpdateAsync(request.Id, request.Name, request.Description, request.ButtonName, cancellationToken);
        return Unit.Value;
    }
}
