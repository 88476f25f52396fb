/*
 * Command naming the role and screen whose assignment should be removed.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.UnassignScreen;

public sealed record UnassignScreenCommand(Guid RoleId, Guid ScreenId) : IRequest<Unit>;
