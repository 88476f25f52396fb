/*
 * Deletes a screen by passing its id to the screen repository and returning Unit. The handler
 * makes no checks of its own.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Screens.DeleteScreen;

public sealed class DeleteScreenHandler(IScreenRepository repo) : IRequestHandler<DeleteScreenCommand, Unit>
{
    public async Task<Unit> Handle(DeleteScreenCommand request, CancellationToken cancellationToken)
    {
        await repo.DeleteAsync(request.Id, cancellationToken);
        return Unit.Value;
    }
}
