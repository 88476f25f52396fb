/*
 * One immutable record per badge, and value equality compares all five fields.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicBadgeDto(
    string Name,
    string ColorHex,
    string TextColorHex,
    string Slug,
    int SortOrder
);
