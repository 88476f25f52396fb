/*
 * Holds a payment type that belongs to a business. Detail payment bill rows and payment quota rows
 * point back to it through the two collections.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class TypePayment
{
    public Guid IdTypePayment { get; set; }

    public Guid IdBussines { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public bool? Quotas { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public bool? IsEfectivo { get; set; }

    /// <summary>
    /// Collections start as empty lists, so a new instance can be added to without a null check.
    /// </summary>
    public virtual ICollection<DetailPaymentBill> DetailPaymentBills { get; set; } = new List<DetailPaymentBill>();

    /// <summary>
    /// null! silences the nullable warning. EF fills this required navigation when it loads or
    /// fixes up the entity.
    /// </summary>
    public virtual Business IdBussinesNavigation { get; set; } = null!;

    public virtual ICollection<PaymentQuotum> PaymentQuota { get; set; } = new List<PaymentQuotum>();
}
