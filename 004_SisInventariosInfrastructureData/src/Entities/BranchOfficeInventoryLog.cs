/*
 * Records a change to a branch inventory row as old and new copies of its keys and amount,
 * together with an event type, a date and a user name, and holds no navigation references.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class BranchOfficeInventoryLog
{
    public Guid IdLog { get; set; }

    /// <summary>
    /// Every field is nullable, so an entry may carry only the old side, only the new side, or
    /// both.
    /// </summary>
    public Guid? IdBranchOfficeInventory { get; set; }

    public Guid? IdProductOld { get; set; }

    public Guid? IdBranchOfficeOld { get; set; }

    public Guid? IdProductStatusPriceOld { get; set; }

    public int? AmountOld { get; set; }

    public Guid? IdProductNew { get; set; }

    public Guid? IdBranchOfficeNew { get; set; }

    public Guid? IdProductStatusPriceNew { get; set; }

    public int? AmountNew { get; set; }

    public string? EventType { get; set; }

    public DateTime? EventDate { get; set; }

    public string? UserName { get; set; }
}
