using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebProduct
{
    public Guid IdWebProduct { get; set; }

    public Guid IdBussines { get; set; }

    public Guid IdWebCategory { get; set; }

    public Guid IdProduct { get; set; }

    public Guid? IdProductStatusPrice { get; set; }

    /// <summary>
    /// Serie del producto en la web. Puede diferir del nombre interno.
    /// Ej: "CVI-740-DT", "PROTERL-720"
    /// </summary>
    public string Name { get; set; } = "";

    public string Slug { get; set; } = "";

    public string? Slogan { get; set; }

    public string? ShortDescription { get; set; }

    public string? LongDescription { get; set; }

    /// <summary>Precio regular en la web. Si es null se usa el precio del producto interno (ERP).</summary>
    public decimal? WebPrice { get; set; }

    /// <summary>Precio de oferta. Si se llena y está en fecha de vigencia, se muestra como precio actual.</summary>
    public decimal? OfferPrice { get; set; }

    public DateTime? OfferStartDate { get; set; }

    public DateTime? OfferEndDate { get; set; }

    /// <summary>Etiqueta corta que aparece sobre el card de descuento. Ej: "Oferta del mes"</summary>
    public string? OfferLabel { get; set; }

    public Guid? IdWebBadge { get; set; }

    public bool IsActive { get; set; } = true;

    public bool IsPublished { get; set; }

    public bool IsFeatured { get; set; }

    public string? MetaTitle { get; set; }

    public string? MetaDescription { get; set; }

    public int SortOrder { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid? CreatedBy { get; set; }

    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;

    public virtual ICollection<WebProductMedia> WebProductMedia { get; set; } = new List<WebProductMedia>();

    /// <summary>Nullable: producto web puede no tener cambio de estado de precio interno</summary>
    public virtual ProductStatusPrice? IdProductStatusPriceNavigation { get; set; }

    public virtual WebBadge? IdWebBadgeNavigation { get; set; }

    public virtual WebCategory IdWebCategoryNavigation { get; set; } = null!;

    public virtual Product IdProductNavigation { get; set; } = null!;

    public virtual ICollection<WebProductSpec> WebProductSpecs { get; set; } = new List<WebProductSpec>();
}
