/*
 * Ties a combo to one ProductStatusPrice, that is a product in a given status at a given price,
 * with a nullable Amount; both ends are required references.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class ComboProduct
{
    public Guid IdComboProduct { get; set; }

    public Guid IdCombo { get; set; }

    public Guid IdProductStatusPrice { get; set; }

    public int? Amount { get; set; }

    public virtual Combo IdComboNavigation { get; set; } = null!;

    public virtual ProductStatusPrice IdProductStatusPriceNavigation { get; set; } = null!;
}
