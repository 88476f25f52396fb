/*
 * Positional records carry home-page content, and the home record nests read-only lists of stat
 * boxes, brands and slides, so one value describes the whole page.
 */
using System.Collections.Generic;

namespace SisInventarios.Application.DTOs.Public;

public sealed record PublicSlideDto(
    string ImageBase,
    string Title,
    string Subtitle,
    string CtaLabel,
    string Href
);

public sealed record PublicHomeDto(
    string HeroEyebrow,
    string HeroTitle,
    string HeroDescription,
    string HeroCtaLabel,
    string HeroCtaUrl,
    string HeroBackgroundImageKey,
    string HeroIconKey,
    IReadOnlyList<PublicStatBox> StatBoxes,
    bool BrandsEnabled,
    string BrandsTitle,
    IReadOnlyList<PublicBrandDto> Brands,
    IReadOnlyList<PublicSlideDto> Slides
);
