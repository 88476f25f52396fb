/*
 * Carries the new name, description and button key for an existing permission button.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Permissions.UpdatePermission;

public sealed record UpdatePermissionCommand(
    Guid Id,
    string Name,
    string? Description,
    string ButtonName
) : IRequest<Unit>;
