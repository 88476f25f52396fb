/*
 * Holds a brand logo entry for a business's website, with an optional link, a sort position and an
 * active flag.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebBrand
{
    public Guid IdWebBrand { get; set; }

    public Guid IdBussines { get; set; }

    public string Name { get; set; } = "";

    /// <summary>Ruta del logo en MinIO, p.ej. "bussines/.../web/brands/logo.png"</summary>
    public string? LogoPath { get; set; }

    public string? LinkUrl { get; set; }

    public int SortOrder { get; set; }

    /// <summary>
    /// Defaults to true, so a brand built in code is active unless changed.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
