/*
 * Input for creating a screen; CreateScreenHandler rejects a ButtonName that already exists.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Screens.CreateScreen;

public sealed record CreateScreenCommand(
    string Name,
    string? Description,
    string ButtonName
) : IRequest<Unit>;
