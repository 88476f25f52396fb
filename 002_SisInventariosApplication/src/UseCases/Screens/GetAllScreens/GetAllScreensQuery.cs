/*
 * Parameterless request for the full list of screens as ScreenDto items.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Screens.GetAllScreens;

public sealed record GetAllScreensQuery : IRequest<IReadOnlyList<ScreenDto>>;
