/*
 * Carries a screen's id together with its new name, description and button key.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Screens.UpdateScreen;

public sealed record UpdateScreenCommand(
    Guid Id,
    string Name,
    string? Description,
    string ButtonName
) : IRequest<Unit>;
