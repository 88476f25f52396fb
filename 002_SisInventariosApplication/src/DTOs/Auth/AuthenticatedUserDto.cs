/*
 * Immutable record holding a user's ids and names, plus a sysadmin flag; business and role ids may
 * be null.
 */
namespace SisInventarios.Application.DTOs.Auth;

public sealed record AuthenticatedUserDto(
    Guid UserId,
    string UserName,
    string FullName,
    Guid? BusinessId,
    bool IsSysAdmin,
    Guid? RoleId);
