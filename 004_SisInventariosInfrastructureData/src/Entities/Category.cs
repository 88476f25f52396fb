/*
 * Groups products under one business and lists the combo entries that name this category; both
 * collections start empty.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Category
{
    public Guid IdCategory { get; set; }

    public Guid IdBussines { get; set; }

    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    /// <summary>
    /// State is nullable, so null is a third value beside true and false, and code reading it must
    /// decide how to treat null.
    /// </summary>
    public bool? State { get; set; }

    public virtual ICollection<ComboCategory> ComboCategories { get; set; } = [];

    public virtual ICollection<Product> Products { get; set; } = [];

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
