/*
 * Holds a content page on a business's website, addressed by Slug. It carries a title, SEO meta
 * fields, a long description and a page type, and it flags footer display and publication.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebPage
{
    public Guid IdWebPage { get; set; }

    public Guid IdBussines { get; set; }

    /// <summary>Identificador legible en URL, ej: "Audio", "view-product", "ica-certificate"</summary>
    public string Slug { get; set; } = "";

    public string Title { get; set; } = "";

    public string? MetaTitle { get; set; }

    public string? MetaDescription { get; set; }

    public string? LongDescription { get; set; }

    /// <summary>
    /// WebPageType is an enum. How each value renders is decided outside this class.
    /// </summary>
    public WebPageType PageType { get; set; }

    public bool ShowInFooter { get; set; }

    public int SortOrder { get; set; }

    /// <summary>
    /// Defaults to false, so a new page stays unpublished until set.
    /// </summary>
    public bool IsPublished { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid? CreatedBy { get; set; }

    public Guid? UpdatedBy { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
