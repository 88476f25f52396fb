/*
 * Maps an old slug to a new one for a business's website, with RedirectType defaulting to 301 and
 * a CreateDate stamp.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebRedirect
{
    public Guid IdWebRedirect { get; set; }

    public Guid IdBussines { get; set; }

    public string FromSlug { get; set; } = "";

    public string ToSlug { get; set; } = "";

    /// <summary>301 permanente, 302 temporal</summary>
    public int RedirectType { get; set; } = 301;

    public DateTime CreateDate { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
