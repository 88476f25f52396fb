/*
 * Resolves a user name and password to an authenticated-user DTO, or null when the repository
 * finds no match or the user is inactive.
 */
using MediatR;
using SisInventarios.Application.DTOs.Auth;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Auth.AuthenticateUser;

public sealed class AuthenticateUserHandler : IRequestHandler<AuthenticateUserQuery, AuthenticatedUserDto?>
{
    private readonly IUserRepository _userRepository;

    public AuthenticateUserHandler(IUserRepository userRepository)
        => _userRepository = userRepository;

    public async Task<AuthenticatedUserDto?> Handle(AuthenticateUserQuery request, CancellationToken cancellationToken)
    {
        var user = await _userRepository.GetByCredentialsAsync(request.UserName, request.Password, cancellationToken);

        // An inactive account yields the same null as a failed lookup, so callers cannot tell the
        // two apart.
        if (user is null || !user.IsActive)
            return null;

        return new AuthenticatedUserDto(user.Id, user.UserName, user.FullName, user.BusinessId, user.IsSysAdmin, user.RoleId);
    }
}
