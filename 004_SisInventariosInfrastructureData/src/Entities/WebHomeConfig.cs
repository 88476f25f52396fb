/*
 * Stores the home page content of one business's website: hero text and image, a deal banner, a
 * brands section and stat boxes. IdBussines is its only identifier, and it also links the row to
 * its Business.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebHomeConfig
{
    public Guid IdBussines { get; set; }

    public string? HeroEyebrow { get; set; }
    public string? HeroTitle { get; set; }
    public string? HeroDescription { get; set; }
    public string? HeroCtaLabel { get; set; }
    public string? HeroCtaUrl { get; set; }
    /// <summary>Path en MinIO: "bussines/{id}/web/pages/home/hero.jpg"</summary>
    public string? HeroBackgroundImagePath { get; set; }
    public string? HeroIconKey { get; set; }

    /// <summary>
    /// Optional. When set, DealBannerWebProduct navigates to the featured product, and the banner's
    /// eyebrow and description fill in around it.
    /// </summary>
    public Guid? DealBannerWebProductId { get; set; }
    public string? DealBannerEyebrow { get; set; }
    public string? DealBannerDescription { get; set; }

    /// <summary>
    /// A bool, so it defaults to false and the brands section stays off until enabled.
    /// </summary>
    public bool BrandsEnabled { get; set; }
    public string? BrandsTitle { get; set; }

    /// <summary>JSON: [{"value":"19","label":"Años de experiencia","long_value":false}]</summary>
    public string? StatBoxes { get; set; }

    /// <summary>
    /// Only an update stamp is kept. This entity has no CreateDate.
    /// </summary>
    public DateTime? UpdateDate { get; set; }
    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
    public virtual WebProduct? DealBannerWebProduct { get; set; }
}
