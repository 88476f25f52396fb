/*
 * Immutable user record where phone, address and role may be null; record equality compares the
 * branch office list by reference.
 */
using MediatR;

namespace SisInventarios.Application.DTOs;

public sealed record UserDto(
    Guid Id, string Username, string FirstName,
    string LastName, string FullName, string Email,
    string? Phone, string? Address,
    Guid? RoleId, string? RoleName,
    bool IsSysAdmin, IReadOnlyList<Guid> BranchOfficeIds);
