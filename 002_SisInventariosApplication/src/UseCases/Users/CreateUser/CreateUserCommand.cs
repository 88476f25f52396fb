/*
 * Describes a new user for a business: an optional role, a plain-text password and the allowed
 * branch office ids. Returns the new user's id.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Users.CreateUser;

public sealed record CreateUserCommand(
    Guid    BusinessId,
    Guid?   RoleId,
    string  Username,
    string  Password,
    string  FirstName,
    string  LastName,
    string  Email,
    string? Phone,
    string? Address,
    IReadOnlyList<Guid> BranchOfficeIds) : IRequest<Guid>;
