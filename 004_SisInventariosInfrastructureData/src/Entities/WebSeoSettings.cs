using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebSeoSettings
{
    public Guid IdBussines { get; set; }

    /// <summary>URL base del sitio</summary>
    public string? SiteUrl { get; set; }

    public string? SiteTitle { get; set; }

    public string? SiteTitleSeparator { get; set; }

    public string? DefaultMetaDescription { get; set; }

    public string? DefaultOgImagePath { get; set; }

    /// <summary>Logo usado en JSON-LD Organization</summary>
    public string? OrganizationLogoPath { get; set; }

    /// <summary>Número de WhatsApp con código de país, sin + ni espacios</summary>
    public string? WhatsappNumber { get; set; }

    public string? WhatsappDefaultMessage { get; set; }

    public string? FacebookUrl { get; set; }

    public string? InstagramUrl { get; set; }

    public string? TwitterUrl { get; set; }

    public string? YoutubeUrl { get; set; }

    /// <summary>Dirección física para JSON-LD LocalBusiness</summary>
    public string? LocalBusinessAddress { get; set; }

    public string? LocalBusinessLat { get; set; }

    public string? LocalBusinessLng { get; set; }

    public string? LocalBusinessHours { get; set; }

    /// <summary>Reglas extras para robots.txt, una por línea</summary>
    public string? RobotsTxtExtraRules { get; set; }

    /// <summary>Layout de página de categoría: "classic" | "gallery" | "cards" | "magazine"</summary>
    public string? CategoryLayout { get; set; }

    public string? OffersEyebrow { get; set; }
    public string? OffersTitle { get; set; }
    public string? OffersSubtitle { get; set; }
    /// <summary>Clave del icono FontAwesome sin prefijo, ej: "tag", "fire", "star"</summary>
    public string? OffersIconKey { get; set; }
    /// <summary>Color de acento hex para la sección de ofertas, ej: "#e6711e"</summary>
    public string? OffersColorHex { get; set; }
    /// <summary>Path en MinIO a la imagen de fondo de la página de ofertas, ej: "bussines/{id}/web/pages/offers/hero.jpg"</summary>
    public string? OffersImagePath { get; set; }
    /// <summary>Estilo de la imagen: "default" | "overlay" | "polaroid" | "framed" | "redondeado"</summary>
    public string? OffersImageMode { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
