/*
 * Immutable offers-header input; only the color and image mode are non-nullable, the other fields
 * may be null.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebOffersHeaderInput(
    string? OffersEyebrow,
    string? OffersTitle,
    string? OffersSubtitle,
    string? OffersIconKey,
    string OffersColorHex,
    string? OffersImagePath,
    string OffersImageMode);
