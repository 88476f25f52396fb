/*
 * Combo data shapes. ComboItemInput is used when writing an item, and ComboItemDto and ComboDto
 * when reading. Each item points to something by ReferenceId and ItemType with an Amount.
 */
namespace SisInventarios.Application.DTOs;

public sealed record ComboItemInput(
    Guid ReferenceId,
    string ItemType,
    int Amount);

public sealed record ComboItemDto(
    Guid ReferenceId,
    string ItemType,
    string Name,
    string? StatusName,
    string? CategoryName,
    int Amount);

/// <summary>
/// A combo carries its price, minimum price, optional valid date and item list.
/// </summary>
public sealed record ComboDto(
    Guid Id,
    string Name,
    decimal Price,
    decimal MinimunPrice,
    DateTime? ValidDate,
    IReadOnlyList<ComboItemDto> Items);
