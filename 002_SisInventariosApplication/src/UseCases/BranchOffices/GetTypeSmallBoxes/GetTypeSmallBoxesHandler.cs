/*
 * Answers the query for type small boxes by passing it straight to the repository's active-only
 * lookup, with the caller's cancellation token, and returns that list unchanged.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.BranchOffices.GetTypeSmallBoxes;

public sealed class GetTypeSmallBoxesHandler(ITypeSmallBoxRepository repo)
    : IRequestHandler<GetTypeSmallBoxesQuery, IReadOnlyList<TypeSmallBoxDto>>
{
    public Task<IReadOnlyList<TypeSmallBoxDto>> Handle(GetTypeSmallBoxesQuery request, CancellationToken cancellationToken)
        => repo.GetAllActiveAsync(cancellationToken);
}
