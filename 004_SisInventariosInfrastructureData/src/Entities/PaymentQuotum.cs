/*
 * Describes a quota setting for one payment type, with a nullable Amount and Interest, dates and a
 * state flag.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class PaymentQuotum
{
    public Guid IdPaymentQuota { get; set; }

    public Guid IdTypePayment { get; set; }

    public int? Amount { get; set; }

    /// <summary>
    /// Interest is an int, so a fractional value cannot be stored in it.
    /// </summary>
    public int? Interest { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual TypePayment IdTypePaymentNavigation { get; set; } = null!;
}
