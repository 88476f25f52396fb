/*
 * Records a swap at a branch office from one ProductStatusPrice to another, with an amount, the
 * user and, optionally, the bill it belongs to.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Change
{
    public Guid IdChanges { get; set; }

    public Guid IdUser { get; set; }

    public Guid IdBranchOffice { get; set; }

    /// <summary>
    /// Two keys point at ProductStatusPrice, one for the previous entry and one for the new entry,
    /// and ProductStatusPrice keeps a separate collection for each side.
    /// </summary>
    public Guid IdProductStatusPriceLast { get; set; }

    public Guid IdProductStatusPriceNew { get; set; }

    /// <summary>
    /// IdEncBill is nullable, so a change need not be tied to a bill; when it is not,
    /// IdEncBillNavigation stays null.
    /// </summary>
    public Guid? IdEncBill { get; set; }

    public decimal? Amount { get; set; }

    public DateTime? CreateDate { get; set; }

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;

    public virtual EncBill? IdEncBillNavigation { get; set; }

    public virtual ProductStatusPrice IdProductStatusPriceLastNavigation { get; set; } = null!;

    public virtual ProductStatusPrice IdProductStatusPriceNewNavigation { get; set; } = null!;
}
