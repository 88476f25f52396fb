/*
 * Badge records: the DTO adds an Id and an IsActive flag, which defaults to true, to the name,
 * colors and sort order that the input carries.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebBadgeDto(
    Guid Id,
    string Name,
    string ColorHex,
    string TextColorHex,
    int SortOrder,
    bool IsActive = true
);

public sealed record WebBadgeInput(
    string Name,
    string ColorHex,
    string TextColorHex,
    int SortOrder
);
