/*
 * Immutable record carrying one permission linked to a screen by ScreenId, with optional
 * ScreenName, Description and CreateDate.
 */
namespace SisInventarios.Application.DTOs;

public sealed record PermissionDto(
    Guid Id,
    Guid ScreenId,
    string? ScreenName,
    string Name,
    string? Description,
    string ButtonName,
    DateTime? CreateDate
);
