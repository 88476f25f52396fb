/*
 * Logs one inventory movement of a product and its ProductStatusPrice at a branch office. Each
 * movement records the user, a TypeMovementInventory classifying it, the amount moved, and the
 * stock before and after.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class MovementInventory
{
    public Guid IdMovementInventory { get; set; }

    public Guid IdProduct { get; set; }

    public Guid IdBranchOffice { get; set; }

    public Guid IdUser { get; set; }

    public Guid IdTypeMovementInventory { get; set; }

    public Guid IdProductStatusPrice { get; set; }

    /// <summary>
    /// Amount, Before and After are separate nullable ints, and this class does not enforce any
    /// relation between them. With Before 10 and Amount 3, the stored After is whatever the caller
    /// wrote.
    /// </summary>
    public int? Amount { get; set; }

    public int? Before { get; set; }

    public int? After { get; set; }

    public DateTime? CreateDate { get; set; }

    public bool? State { get; set; }

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;

    public virtual Product IdProductNavigation { get; set; } = null!;

    public virtual ProductStatusPrice IdProductStatusPriceNavigation { get; set; } = null!;

    public virtual TypeMovementInventory IdTypeMovementInventoryNavigation { get; set; } = null!;
}
