/*
 * Immutable record holding one labeled specification value and its group name.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicSpecDto(
    string Label,
    string Value,
    string GroupName
);
