/*
 * Records a repair with detail text and an amount, optionally tied to a user, a branch office, a
 * product price entry and a bill.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Repair
{
    public Guid IdRepair { get; set; }

    /// <summary>
    /// Every key is nullable, so a repair can exist with none of these links; the matching nullable
    /// reference is then null.
    /// </summary>
    public Guid? IdUser { get; set; }

    public Guid? IdBranchOffice { get; set; }

    public Guid? IdProductStatusPrice { get; set; }

    public Guid? IdEncBill { get; set; }

    public string? Detail { get; set; }

    public decimal? Amount { get; set; }

    public DateTime? CreateDate { get; set; }

    public virtual BranchOffice? IdBranchOfficeNavigation { get; set; }

    public virtual EncBill? IdEncBillNavigation { get; set; }

    public virtual ProductStatusPrice? IdProductStatusPriceNavigation { get; set; }
}
