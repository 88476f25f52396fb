/*
 * Immutable record pairing a display value, kept as a string, with its label.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicStatBox(
    string Value,
    string Label);
