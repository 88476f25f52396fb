using MediatR;

namespace SisInventarios.Application.UseCases.Users.UpdateUser;

/// <summary>Password vacío o null: se conserva la contraseña actual.</summary>
public sealed record UpdateUserCommand(
    Guid    Id,
    Guid?   RoleId,
    string  Username,
    string? Password,
    string  FirstName,
    string  LastName,
    string  Email,
    string? Phone,
    string? Address,
    IReadOnlyList<Guid> BranchOfficeIds) : IRequest<Unit>;
