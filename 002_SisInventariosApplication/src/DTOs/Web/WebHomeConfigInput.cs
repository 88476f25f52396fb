/*
 * Holds the home page settings as one immutable input: hero texts, link and media, stat boxes, an
 * optional brands section and slides.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebHomeConfigInput(
    string HeroEyebrow,
    string HeroTitle,
    string? HeroDescription,
    string? HeroCtaLabel,
    string? HeroCtaUrl,
    string? HeroBackgroundImagePath,
    string? HeroIconKey,
    IReadOnlyList<WebStatBoxDto> StatBoxes,
    bool BrandsEnabled,
    string? BrandsTitle,
    IReadOnlyList<WebBrandRowDto> Brands,
    IReadOnlyList<WebHomeSlideDto> Slides);
