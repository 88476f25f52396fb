/*
 * Updates a screen's name, description and button key after checking that the key is not used by
 * another screen.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Screens.UpdateScreen;

public sealed class UpdateScreenHandler(IScreenRepository repo) : IRequestHandler<UpdateScreenCommand, Unit>
{
    public async Task<Unit> Handle(UpdateScreenCommand request, CancellationToken cancellationToken)
    {
        // The screen's own id goes into the check, so keeping its current key is not a conflict. A
        // clash throws before UpdateAsync.
        if (await repo.ButtonNameExistsAsync(request.ButtonName, request.Id, cancellationToken))
            throw new InvalidOperationException($"Ya existe una pantalla con la clave \"{request.ButtonName}\".");
        await repo.UpdateAsync(request.Id, request.Name, request.Description, request.ButtonName, cancellationToken);
        return Unit.Value;
    }
}
