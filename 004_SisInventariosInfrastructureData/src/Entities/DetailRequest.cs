/*
 * Holds one line of a request, shaped like a bill line. Every key and reference is nullable, so a
 * line may lack its request, its product price or both.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class DetailRequest
{
    public Guid IdDetailRequest { get; set; }

    public Guid? IdEncRequest { get; set; }

    public Guid? IdProductStatusPrice { get; set; }

    public int? Amount { get; set; }

    /// <summary>
    /// As with bill lines, SubTotal is stored as given rather than derived here.
    /// </summary>
    public decimal? PriceUnit { get; set; }

    public decimal? Discount { get; set; }

    public decimal? SubTotal { get; set; }

    public virtual EncRequest? IdEncRequestNavigation { get; set; }

    public virtual ProductStatusPrice? IdProductStatusPriceNavigation { get; set; }
}
