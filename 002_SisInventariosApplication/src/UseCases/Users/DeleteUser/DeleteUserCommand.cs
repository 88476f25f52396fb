/*
 * Carries the id of the user to deactivate; returns Unit.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Users.DeleteUser;

public sealed record DeleteUserCommand(Guid Id) : IRequest<Unit>;
