/*
 * Carries the role and the permission button to grant to it.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.AssignButton;

public sealed record AssignButtonCommand(Guid RoleId, Guid ButtonId) : IRequest<Unit>;
