/*
 * Returns a business's active combos, each with its items, straight from the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Combos.GetAllCombos;

public sealed record GetAllCombosQuery(Guid BusinessId) : IRequest<IReadOnlyList<ComboDto>>;

public sealed class GetAllCombosHandler(IComboRepository repo)
    : IRequestHandler<GetAllCombosQuery, IReadOnlyList<ComboDto>>
{
    public Task<IReadOnlyList<ComboDto>> Handle(GetAllCombosQuery request, CancellationToken ct)
        => repo.GetAllActiveAsync(request.BusinessId, ct);
}
