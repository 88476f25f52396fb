/*
 * Payment header made by one user against one bill at one branch; its DetailPaymentBills break the
 * Total down by payment type.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class EncPaymentBill
{
    public Guid IdEncPaymentBill { get; set; }

    public Guid IdUser { get; set; }

    public Guid IdBranchOffice { get; set; }

    /// <summary>
    /// IdEncBill is required, so every payment header belongs to a bill, and one bill can hold
    /// several through EncBill.EncPaymentBills.
    /// </summary>
    public Guid IdEncBill { get; set; }

    public DateTime? CreateDate { get; set; }

    public decimal? Total { get; set; }

    public virtual ICollection<DetailPaymentBill> DetailPaymentBills { get; set; } = [];

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;

    public virtual EncBill IdEncBillNavigation { get; set; } = null!;
}
