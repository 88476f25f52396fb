/*
 * Carries the role and the screen it should be given access to.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.AssignScreen;

public sealed record AssignScreenCommand(Guid RoleId, Guid ScreenId) : IRequest<Unit>;
