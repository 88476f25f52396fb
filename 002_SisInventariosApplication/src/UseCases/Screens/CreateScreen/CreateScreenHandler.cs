/*
 * Creates a screen through the screen repository only after checking that its button name is not
 * already in use; a name that is taken throws InvalidOperationException instead.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Screens.CreateScreen;

public sealed class CreateScreenHandler(IScreenRepository repo) : IRequestHandler<CreateScreenCommand, Unit>
{
    public async Task<Unit> Handle(CreateScreenCommand request, CancellationToken cancellationToken)
    {
        if (await repo.ButtonNameExistsAsync(request.ButtonName, null, cancellationToken))
            throw new InvalidOperationException($"Ya existe una pantalla con la clave \"{request.ButtonName}\".");
        // This line runs only when the existence check returned false, and Unit.Value signals
        // completion with no data.
        await repo.CreateAsync(request.Name, request.Description, request.ButtonName, cancellationToken);
        return Unit.Value;
    }
}
