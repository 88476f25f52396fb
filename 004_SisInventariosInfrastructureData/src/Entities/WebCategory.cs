using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebCategory
{
    public Guid IdWebCategory { get; set; }

    public Guid IdBussines { get; set; }

    public Guid IdCategory { get; set; }

    public string Slug { get; set; } = "";

    /// <summary>Nombre comercial de la categoría en la web. Puede diferir del nombre interno.</summary>
    public string Name { get; set; } = "";

    /// <summary>Tagline corto en la web pública, p.ej. "Paz total para tu hogar y oficina"</summary>
    public string? Slogan { get; set; }

    public string? ShortDescription { get; set; }

    /// <summary>Descripción completa para la página de la categoría</summary>
    public string? LongDescription { get; set; }

    /// <summary>Ruta base de la imagen hero en MinIO (sin sufijo de tamaño)</summary>
    public string? HeroImagePath { get; set; }

    public string? HeroImageAlt { get; set; }

    public string? CoverImagePath { get; set; }

    public bool IsActive { get; set; } = true;

    public bool IsPublished { get; set; }

    public int SortOrder { get; set; }

    /// <summary>Clave del icono FontAwesome sin prefijo, p.ej. "circle-nodes"</summary>
    public string? IconKey { get; set; }

    /// <summary>Color de acento hex para esta categoría, p.ej. "#e6711e"</summary>
    public string? ColorHex { get; set; }

    public string? MetaTitle { get; set; }

    public string? MetaDescription { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid? CreatedBy { get; set; }

    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;

    public virtual Category IdCategoryNavigation { get; set; } = null!;

    public virtual ICollection<WebProduct> WebProducts { get; set; } = new List<WebProduct>();
}
