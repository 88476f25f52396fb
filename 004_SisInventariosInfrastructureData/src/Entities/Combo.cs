/*
 * Defines a combo of one business, with a price, a minimum price and a validity date. It is built
 * from ProductStatusPrice entries (ComboProducts) and category entries (ComboCategories), each
 * with its own Amount.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Combo
{
    public Guid IdCombo { get; set; }

    /// <summary>
    /// IdUser has no navigation reference, unlike IdBussines, so the user is known only by its key.
    /// </summary>
    public Guid IdUser { get; set; }

    public Guid IdBussines { get; set; }

    public string Name { get; set; } = null!;

    public decimal? Price { get; set; }

    public decimal? MinimunPrice { get; set; }

    /// <summary>
    /// ValidDate is only stored; nothing in this class checks it or checks that MinimunPrice stays
    /// below Price.
    /// </summary>
    public DateTime? ValidDate { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<ComboCategory> ComboCategories { get; set; } = [];

    public virtual ICollection<ComboProduct> ComboProducts { get; set; } = [];

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
