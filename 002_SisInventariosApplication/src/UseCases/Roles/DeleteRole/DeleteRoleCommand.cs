/*
 * Carries the id of the role to delete; returns Unit.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.DeleteRole;

public sealed record DeleteRoleCommand(Guid Id) : IRequest<Unit>;
