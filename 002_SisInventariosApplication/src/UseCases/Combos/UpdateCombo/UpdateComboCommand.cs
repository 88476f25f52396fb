/*
 * Updates a combo after checking the new name. It throws InvalidOperationException if another
 * combo of the business uses it, then passes the new fields and items to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Combos.UpdateCombo;

public sealed record UpdateComboCommand(
    Guid ComboId,
    Guid BusinessId,
    string Name,
    decimal Price,
    decimal MinimunPrice,
    DateTime ValidDate,
    IReadOnlyList<ComboItemInput> Items) : IRequest<Unit>;

public sealed class UpdateComboHandler(IComboRepository repo)
    : IRequestHandler<UpdateComboCommand, Unit>
{
    public async Task<Unit> Handle(UpdateComboCommand request, CancellationToken ct)
    {
        // The combo's own id is excluded, so an unchanged name passes. BusinessId is used only for
        // this check and is not passed to UpdateAsync.
        if (await repo.NameExistsAsync(request.Name, request.BusinessId, request.ComboId, ct))
            throw new InvalidOperationException($"Ya existe un combo con el nombre \"{request.Name}\".");

        await repo.UpdateAsync(request.ComboId, request.Name, request.Price,
            request.MinimunPrice, request.ValidDate, request.Items, ct);
        return Unit.Value;
    }
}
