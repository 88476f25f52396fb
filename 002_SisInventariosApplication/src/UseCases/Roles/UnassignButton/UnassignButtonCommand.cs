/*
 * Command naming the role and button whose assignment should be removed.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.UnassignButton;

public sealed record UnassignButtonCommand(Guid RoleId, Guid ButtonId) : IRequest<Unit>;
