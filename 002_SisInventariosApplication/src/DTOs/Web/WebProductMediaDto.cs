/*
 * Immutable record describing one product media item: its numeric type code, optional base path
 * and alt text, main-image flag, sort position, and ready-made thumbnail and large URLs.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebProductMediaDto(Guid Id,
                                        int MediaType,
                                        string? MediaPathBase,
                                        string? AltText,
                                        bool IsMain,
                                        int SortOrder,
                                        string ThumbnailUrl,
                                        string LargeUrl);
