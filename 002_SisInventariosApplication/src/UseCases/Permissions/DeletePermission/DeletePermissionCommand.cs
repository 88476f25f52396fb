/*
 * Carries the id of the permission button to delete; returns Unit.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Permissions.DeletePermission;

public sealed record DeletePermissionCommand(Guid Id) : IRequest<Unit>;
