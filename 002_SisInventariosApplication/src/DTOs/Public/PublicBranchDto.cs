/*
 * Two immutable records hold a branch's public data: a list form and a fuller detail form.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicBranchDto(
    Guid Id,
    string Name,
    string? Address,
    string? Phone,
    string DepartmentCode,
    string DepartmentName);

/// <summary>
/// Adds hours, coordinates kept as strings, a WhatsApp number and ImageBases to the list fields.
/// </summary>
public sealed record PublicBranchDetailDto(
    Guid Id,
    string Name,
    string? Address,
    string? Phone,
    string DepartmentCode,
    string DepartmentName,
    string? Hours,
    string? Latitude,
    string? Longitude,
    string? WhatsappNumber,
    IReadOnlyList<string> ImageBases);
