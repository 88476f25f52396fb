/*
 * Asks for a user's permissions; a null RoleId yields an empty set.
 */
using MediatR;
using SisInventarios.Application.DTOs.Auth;

namespace SisInventarios.Application.UseCases.Auth.LoadUserPermissions;

public sealed record LoadUserPermissionsQuery(Guid UserId, Guid? RoleId) : IRequest<UserPermissionsDto>;
