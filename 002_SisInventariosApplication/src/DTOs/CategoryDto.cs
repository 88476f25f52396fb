/*
 * Read model of a category, with an optional description.
 */
namespace SisInventarios.Application.DTOs;

public sealed record CategoryDto(
    Guid Id,
    string Name,
    string? Description);
