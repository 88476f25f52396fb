/*
 * Names a kind of inventory movement, with a nullable state flag, and collects the movements
 * classified under it.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class TypeMovementInventory
{
    public Guid IdTypeMovementInventory { get; set; }

    public string? Name { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<MovementInventory> MovementInventories { get; set; } = [];
}
