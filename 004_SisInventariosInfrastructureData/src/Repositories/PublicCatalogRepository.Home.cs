/*
 * Builds the public home page for one business from its saved home config, active brands and
 * active slides, each read without tracking. A missing config does not end the call: hero fields
 * come back null, BrandsEnabled false and stat boxes empty, while brands and slides are still
 * loaded. A slide tied to a product links to that product's page in place of its own link.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Public;
using SisInventarios.Infrastructure.Data.Entities;
namespace SisInventarios.Infrastructure.Data.Repositories;
public sealed partial class PublicCatalogRepository : IPublicCatalogRepository
{
    public async Task<PublicHomeDto> GetHomeAsync(Guid businessId, CancellationToken ct)
    {
        WebHomeConfig config = await _context.WebHomeConfigs.AsNoTracking()
            .FirstOrDefaultAsync(h => h.IdBussines == businessId, ct);

        var statBoxes = new List<PublicStatBox>();
        if (!string.IsNullOrWhiteSpace(config?.StatBoxes))
        {
            try
            {
                // StatBoxes holds a JSON array read with case-insensitive property names; boxes
                // with a blank Value are dropped, and malformed JSON is caught, leaving the list
                // empty.
                List<PublicStatBox> parsed = System.Text.Json.JsonSerializer.Deserialize<List<PublicStatBox>>(config.StatBoxes,
                    new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                if (parsed != null)
                {
                    statBoxes.AddRange(parsed.Where(s => !string.IsNullOrWhiteSpace(s.Value)));
                }
            }
            catch
            {
            }
        }

        List<PublicBrandDto> brands = await _context.WebBrands.AsNoTracking()
            .Where(b => b.IdBussines == businessId && b.IsActive)
            .OrderBy(b => b.SortOrder).ThenBy(b => b.Name)
            .Select(b => new PublicBrandDto(b.Name, b.LogoPath, b.LinkUrl))
            .ToListAsync(ct);

        List<WebHomeSlide> slides = await _context.WebHomeSlides.AsNoTracking()
            .Where(s => s.IdBussines == businessId && s.IsActive)
            .OrderBy(s => s.SortOrder)
            .ToListAsync(ct);

        List<Guid> productIds = slides.Where(s => s.WebProductId.HasValue).Select(s => s.WebProductId!.Value)
            .Distinct().ToList();

        Dictionary<Guid, string> slugById;
        // With no linked products the slug query is skipped; otherwise only products of this same
        // business are read, so a slide pointing elsewhere keeps its own link.
        if (productIds.Count == 0)
        {
            slugById = new Dictionary<Guid, string>();
        }
        else
        {
            slugById = await _context.WebProducts.AsNoTracking()
                .Where(p => p.IdBussines == businessId && productIds.Contains(p.IdWebProduct))
                .ToDictionaryAsync(p => p.IdWebProduct, p => p.Slug, ct);
        }

        List<PublicSlideDto> slideDtos = slides.Select(s => MapSlide(s, slugById)).ToList();

        return new PublicHomeDto(config?.HeroEyebrow, config?.HeroTitle, config?.HeroDescription, config?.HeroCtaLabel,
            config?.HeroCtaUrl, config?.HeroBackgroundImagePath, config?.HeroIconKey, statBoxes.AsReadOnly(),
            config?.BrandsEnabled ?? false, config?.BrandsTitle, brands.AsReadOnly(), slideDtos.AsReadOnly());
    }

    private static PublicSlideDto MapSlide(WebHomeSlide s, Dictionary<Guid, string> slugById)
    {
        // SafeUrl keeps a trimmed link only if it starts with '/' or is absolute http or https,
        // else null. A found product with a non-blank slug then wins, e.g. slug camisa-azul gives
        // /producto/camisa-azul.
        string? linkUrl = SafeUrl(s.LinkUrl);
        if (s.WebProductId.HasValue && slugById.TryGetValue(s.WebProductId.Value, out var slug) && !string.IsNullOrWhiteSpace(slug))
            linkUrl = $"/producto/{slug}";
        return new PublicSlideDto(s.ImagePath, s.Title, s.Subtitle, s.CtaLabel, linkUrl);
    }
}
