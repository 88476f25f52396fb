/*
 * Immutable record for a brand shown publicly, whose logo and link may be null.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicBrandDto(
    string Name,
    string? LogoBase,
    string? LinkUrl);
