/*
 * Asks for all users of one business as UserDto items.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Users.GetAllUsers;

public sealed record GetAllUsersQuery(Guid BusinessId) : IRequest<IReadOnlyList<UserDto>>;
