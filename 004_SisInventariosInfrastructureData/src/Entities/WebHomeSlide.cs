using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebHomeSlide
{
    public Guid IdWebHomeSlide { get; set; }

    public Guid IdBussines { get; set; }

    /// <summary>Path en MinIO: "bussines/{id}/web/home/slide-1.jpg"</summary>
    public string ImagePath { get; set; } = "";

    public string? Title { get; set; }
    public string? Subtitle { get; set; }
    public string? CtaLabel { get; set; }
    public string? LinkUrl { get; set; }

    /// <summary>
    /// Producto al que redirige el click en el slide. Si es null, usa LinkUrl.
    /// </summary>
    public Guid? WebProductId { get; set; }

    public int SortOrder { get; set; }
    public bool IsActive { get; set; } = true;
    public DateTime CreateDate { get; set; }
    public DateTime? UpdateDate { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
