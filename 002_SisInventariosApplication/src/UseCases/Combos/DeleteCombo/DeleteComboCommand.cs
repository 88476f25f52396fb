/*
 * Deletes a combo by id through its repository, with no IUnitOfWork save in this handler.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Combos.DeleteCombo;

public sealed record DeleteComboCommand(Guid Id) : IRequest<Unit>;

public sealed class DeleteComboHandler(IComboRepository repo)
    : IRequestHandler<DeleteComboCommand, Unit>
{
    public async Task<Unit> Handle(DeleteComboCommand request, CancellationToken ct)
    {
        await repo.DeleteAsync(request.Id, ct);
        return Unit.Value;
    }
}
