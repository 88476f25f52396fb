/*
 * Sealed positional record for one branch media item, carrying its path, optional alt text, main
 * flag and sort position.
 */
namespace SisInventarios.Application.DTOs;

public sealed record BranchMediaDto(
    Guid Id,
    string PathBase,
    string? AltText,
    bool IsMain,
    int SortOrder);
