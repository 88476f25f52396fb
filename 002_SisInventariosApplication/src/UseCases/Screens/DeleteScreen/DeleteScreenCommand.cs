/*
 * Carries the id of the screen to delete; returns Unit.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Screens.DeleteScreen;

public sealed record DeleteScreenCommand(Guid Id) : IRequest<Unit>;
