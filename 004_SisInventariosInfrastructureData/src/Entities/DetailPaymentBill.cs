/*
 * Splits a payment header into parts by payment type, each with a percentage, an amount of money
 * and a quota count, all nullable.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class DetailPaymentBill
{
    public Guid IdDetailPaymentBill { get; set; }

    public Guid IdEncPaymentBill { get; set; }

    public Guid IdTypePayment { get; set; }

    /// <summary>
    /// Nothing here ties Percentage to Money or checks that the parts of one EncPaymentBill add up
    /// to its Total.
    /// </summary>
    public decimal? Percentage { get; set; }

    public decimal? Money { get; set; }

    public int? AmountQuota { get; set; }

    public virtual EncPaymentBill IdEncPaymentBillNavigation { get; set; } = null!;

    public virtual TypePayment IdTypePaymentNavigation { get; set; } = null!;
}
