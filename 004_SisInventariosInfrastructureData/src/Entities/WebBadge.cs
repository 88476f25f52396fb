/*
 * Holds a business's product badge, with background and text colours and a sort position. It is
 * referenced by the web products in WebProducts.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebBadge
{
    public Guid IdWebBadge { get; set; }

    public Guid IdBussines { get; set; }

    public string Name { get; set; } = "";

    /// <summary>Fondo hex, p.ej. #22C55E</summary>
    public string? ColorHex { get; set; }

    /// <summary>Color del texto sobre el fondo hex, p.ej. #FFFFFF</summary>
    public string? TextColorHex { get; set; }

    /// <summary>
    /// Sets the badge's order among the business's badges.
    /// </summary>
    public int SortOrder { get; set; }

    /// <summary>
    /// A badge is active when created unless set otherwise.
    /// </summary>
    public bool IsActive { get; set; } = true;

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    /// <summary>
    /// CreatedBy and UpdatedBy are plain optional ids with no navigation declared here.
    /// </summary>
    public Guid? CreatedBy { get; set; }

    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;

    public virtual ICollection<WebProduct> WebProducts { get; set; } = new List<WebProduct>();
}
