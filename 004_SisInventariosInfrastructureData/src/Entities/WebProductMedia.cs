using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebProductMedia
{
    public Guid IdWebProductMedia { get; set; }

    public Guid IdWebProduct { get; set; }

    public WebMediaType MediaType { get; set; }

    /// <summary>
    /// Ruta base del objeto en MinIO (sin sufijo de tamaño ni extensión derivada).
    /// La API construye los paths de sufijo cuando sirve los archivos.
    /// Ej: "bussines/{bussinesId}/web/products/{webProductId}/img-1"
    /// </summary>
    public string MediaPathBase { get; set; } = "";

    /// <summary>
    /// Ruta de la miniatura en MinIO, almacenada SOLO en WEB_PRODUCT_MEDIA
    /// (no aplica a WebCategory). Subida por separado desde el admin/compilación,
    /// sin transformación automática desde el archivo principal.
    /// </summary>
    public string? ThumbnailPath { get; set; }

    public string? AltText { get; set; }

    public bool IsMain { get; set; }

    /// <summary>
    /// Punto focal X relativo a la imagen, valor 0.0 a 1.0.
    /// Determina el centro visual del recorte en card_2x3.
    /// 0.5 = centro horizontal, null = mantener centrado.
    /// </summary>
    public double? FocalX { get; set; }

    /// <summary>
    /// Punto focal Y relativo a la imagen, valor 0.0 a 1.0.
    /// Determina el centro visual vertical del recorte en card_2x3.
    /// 0.5 = centro vertical, null = mantener centrado.
    /// </summary>
    public double? FocalY { get; set; }

    public int SortOrder { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public virtual WebProduct IdWebProductNavigation { get; set; } = null!;
}
