/*
 * Asks to add a named permission button, keyed by ButtonName, to one screen.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Permissions.CreatePermission;

public sealed record CreatePermissionCommand(
    Guid ScreenId,
    string Name,
    string? Description,
    string ButtonName
) : IRequest<Unit>;
