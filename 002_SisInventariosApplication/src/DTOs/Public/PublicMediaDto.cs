/*
 * Immutable record holding one public media item, its alt text and main-image flag.
 */
namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicMediaDto(
    int MediaType,
    string PathOrId,
    string? AltText,
    bool IsMain
);
