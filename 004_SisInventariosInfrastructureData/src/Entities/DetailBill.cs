/*
 * Holds one line of a bill: a ProductStatusPrice, an optional combo key, a quantity, a unit price,
 * a discount and a subtotal.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class DetailBill
{
    public Guid IdDetalBill { get; set; }

    /// <summary>
    /// IdCombo has no navigation reference, so the combo is reached only by its key.
    /// </summary>
    public Guid? IdCombo { get; set; }

    public Guid IdProductStatusPrice { get; set; }

    public Guid IdEncBill { get; set; }

    public int? Amount { get; set; }

    /// <summary>
    /// No arithmetic happens here; SubTotal is stored as the caller sets it and is not computed
    /// from Amount, PriceUnit and Discount.
    /// </summary>
    public decimal? PriceUnit { get; set; }

    public decimal? Discount { get; set; }

    public decimal? SubTotal { get; set; }

    public virtual EncBill IdEncBillNavigation { get; set; } = null!;

    public virtual ProductStatusPrice IdProductStatusPriceNavigation { get; set; } = null!;
}
