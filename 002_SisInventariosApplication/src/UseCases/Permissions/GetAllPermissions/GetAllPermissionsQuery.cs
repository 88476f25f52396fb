/*
 * Asks for active permission buttons, optionally narrowed to one screen id.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Permissions.GetAllPermissions;

public sealed record GetAllPermissionsQuery(Guid? ScreenId) : IRequest<IReadOnlyList<PermissionDto>>;
