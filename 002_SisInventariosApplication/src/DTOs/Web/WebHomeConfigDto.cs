/*
 * Immutable records carry the home page settings: WebHomeConfigDto groups the hero texts, stat
 * boxes, brand rows and carousel slides, and Slides is null when not passed, so readers must
 * handle null as well as empty.
 */
namespace SisInventarios.Application.DTOs.Web;

/// <summary>
/// One entry of the brand strip, a name and its link, with no checks of its own.
/// </summary>
public sealed record WebBrandRowDto(string Name, string LinkUrl);

/// <summary>Diapositiva del carrusel del inicio.</summary>
public sealed record WebHomeSlideDto(
    string ImagePath,
    string Title,
    string Subtitle,
    string CtaLabel,
    string LinkUrl,
    Guid? WebProductId,
    int SortOrder);

/// <summary>Configuración del hero del inicio.</summary>
public sealed record WebHomeConfigDto(
    string HeroEyebrow,
    string HeroTitle,
    string HeroDescription,
    string HeroCtaLabel,
    string HeroCtaUrl,
    string HeroBackgroundImagePath,
    string HeroIconKey,
    IReadOnlyList<WebStatBoxDto> StatBoxes,
    bool BrandsEnabled,
    string BrandsTitle,
    IReadOnlyList<WebBrandRowDto> Brands,
    IReadOnlyList<WebHomeSlideDto>? Slides = null);
