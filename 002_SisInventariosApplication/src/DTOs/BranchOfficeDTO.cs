/*
 * Carries one branch office's data as an immutable value with no behaviour of its own.
 */
namespace SisInventarios.Application.DTOs;

/// <summary>
/// Positional record, so equality compares every field by value; the nullable fields, including the
/// Latitude and Longitude strings, may hold null.
/// </summary>
public sealed record BranchOfficeDto(
    Guid Id,
    Guid BusinessId,
    string? Name,
    string? Address,
    string? Phone,
    Guid? DepartmentId,
    string? Hours,
    string? Latitude,
    string? Longitude,
    string? WhatsappNumber,
    string? BusinessName,
    int AssignedUserCount,
    bool IsActive,
    DateTime? CreateDate,
    Guid? SmallBoxId,
    decimal? SmallBoxAmount);
