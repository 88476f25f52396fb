/*
 * Returns every screen that the repository's GetAllAsync yields. The query has no parameters, so
 * nothing is filtered by business here.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Screens.GetAllScreens;

public sealed class GetAllScreensHandler(IScreenRepository repo) : IRequestHandler<GetAllScreensQuery, IReadOnlyList<ScreenDto>>
{
    public Task<IReadOnlyList<ScreenDto>> Handle(GetAllScreensQuery request, CancellationToken cancellationToken)
        => repo.GetAllAsync(cancellationToken);
}
