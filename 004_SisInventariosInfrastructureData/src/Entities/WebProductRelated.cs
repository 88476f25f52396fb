/*
 * Links a web product to another web product it relates to, with SortOrder ordering the related
 * items. Both navigations target WebProduct.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebProductRelated
{
    public Guid IdWebProduct { get; set; }

    public Guid IdRelatedWebProduct { get; set; }

    public int SortOrder { get; set; }

    public virtual WebProduct IdWebProductNavigation { get; set; } = null!;

    public virtual WebProduct IdRelatedWebProductNavigation { get; set; } = null!;
}
