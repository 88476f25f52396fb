/*
 * Input for saving a business's website SEO settings: site URL and title, default meta
 * description, WhatsApp and social links, local business data, and the offers block. SiteTitle,
 * SiteTitleSeparator, OffersColorHex and OffersImageMode are non-nullable.
 */
namespace SisInventarios.Application.DTOs.Web;

public sealed record WebSeoSettingsInput(
    string? SiteUrl,
    string SiteTitle,
    string SiteTitleSeparator,
    string? DefaultMetaDescription,
    string? WhatsappNumber,
    string? WhatsappDefaultMessage,
    string? FacebookUrl,
    string? InstagramUrl,
    string? TwitterUrl,
    string? YoutubeUrl,
    string? LocalBusinessAddress,
    string? LocalBusinessHours,
    string? OffersEyebrow,
    string? OffersTitle,
    string? OffersSubtitle,
    string? OffersIconKey,
    string OffersColorHex,
    string? OffersImagePath,
    string OffersImageMode);
