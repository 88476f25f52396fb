/*
 * Header of a bill issued at one branch office by one user, carrying the bill number, the
 * customer's name and phone, an observation, a Gia text and a total. Its lines, payments, changes,
 * linked requests and repairs are collections that start empty.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class EncBill
{
    public Guid IdEncBill { get; set; }

    public Guid IdBranchOffice { get; set; }

    /// <summary>
    /// IdUser has no navigation reference, so the user is known only by its key.
    /// </summary>
    public Guid IdUser { get; set; }

    public string? NoBill { get; set; }

    public string? Name { get; set; }

    public string? Observatiion { get; set; }

    public string? Gia { get; set; }

    public string? Phone { get; set; }

    public DateTime? CreateDate { get; set; }

    /// <summary>
    /// Total is stored, not summed from DetailBills here, so it can differ from the lines if they
    /// are edited.
    /// </summary>
    public decimal? Total { get; set; }

    public virtual ICollection<Change> Changes { get; set; } = [];

    public virtual ICollection<DetailBill> DetailBills { get; set; } = [];

    public virtual ICollection<EncPaymentBill> EncPaymentBills { get; set; } = [];

    public virtual ICollection<EncRequest> EncRequests { get; set; } = [];

    public virtual ICollection<Repair> Repairs { get; set; } = [];

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;
}
