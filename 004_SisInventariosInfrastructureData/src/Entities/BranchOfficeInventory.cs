/*
 * Links one product, one branch office and one ProductStatusPrice to a stock count, and each key
 * has a matching required navigation reference.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class BranchOfficeInventory
{
    public Guid IdBranchOfficeInventory { get; set; }

    public Guid IdProduct { get; set; }

    public Guid IdBranchOffice { get; set; }

    public Guid IdProductStatusPrice { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    /// <summary>
    /// Amount is a nullable int, so a row can exist with no count at all, which is not the same as
    /// a count of zero.
    /// </summary>
    public int? Amount { get; set; }

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;

    public virtual Product IdProductNavigation { get; set; } = null!;

    public virtual ProductStatusPrice IdProductStatusPriceNavigation { get; set; } = null!;
}
