namespace SisInventarios.Application.DTOs.Public;

// All site-wide (non-tenant) settings the storefront needs: SEO defaults,
// contact channels, social links, and offers-section visuals.
public sealed record PublicSettingsDto(
    string SiteUrl,
    string SiteTitle,
    string SiteTitleSeparator,
    string DefaultMetaDescription,
    string DefaultOgImageBase,
    string OrganizationLogoBase,
    string WhatsappNumber,
    string WhatsappDefaultMessage,
    string FacebookUrl,
    string InstagramUrl,
    string TwitterUrl,
    string YoutubeUrl,
    string LocalBusinessAddress,
    string LocalBusinessLat,
    string LocalBusinessLng,
    string LocalBusinessHours,
    string CategoryLayout,
    string OffersEyebrow,
    string OffersTitle,
    string OffersSubtitle,
    string OffersIconKey,
    string OffersColorHex,
    string OffersImagePath,
    string OffersImageMode);
