/*
 * Creates a combo for a business after checking its name is unused. It throws
 * InvalidOperationException on a duplicate. Otherwise it passes the creating user, prices, valid
 * date and items to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Combos.CreateCombo;

public sealed record CreateComboCommand(
    Guid UserId,
    Guid BusinessId,
    string Name,
    decimal Price,
    decimal MinimunPrice,
    DateTime ValidDate,
    IReadOnlyList<ComboItemInput> Items) : IRequest<Unit>;

public sealed class CreateComboHandler(IComboRepository repo)
    : IRequestHandler<CreateComboCommand, Unit>
{
    public async Task<Unit> Handle(CreateComboCommand request, CancellationToken ct)
    {
        // No id is excluded, because a new combo has none, so any existing combo with that name in
        // the business blocks creation.
        if (await repo.NameExistsAsync(request.Name, request.BusinessId, ct: ct))
            throw new InvalidOperationException($"Ya existe un combo con el nombre \"{request.Name}\".");

        await repo.CreateAsync(request.UserId, request.BusinessId, request.Name, request.Price,
            request.MinimunPrice, request.ValidDate, request.Items, ct);
        return Unit.Value;
    }
}
