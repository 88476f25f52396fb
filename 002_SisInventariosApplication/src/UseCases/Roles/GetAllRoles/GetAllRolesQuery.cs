/*
 * Sent through MediatR's IRequest contract, resolved by whichever handler returns read-only
 * RoleDto summaries for BusinessId.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetAllRoles;

public sealed record GetAllRolesQuery(Guid BusinessId) : IRequest<IReadOnlyList<RoleDto>>;
