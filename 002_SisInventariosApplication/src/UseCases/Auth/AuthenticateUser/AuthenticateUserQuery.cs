/*
 * Login request of user name and password, answered by a nullable AuthenticatedUserDto.
 */
using MediatR;
using SisInventarios.Application.DTOs.Auth;

namespace SisInventarios.Application.UseCases.Auth.AuthenticateUser;

public sealed record AuthenticateUserQuery(string UserName, string Password) : IRequest<AuthenticatedUserDto?>;
