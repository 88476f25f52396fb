/*
 * Represents a product in one category, and it reaches its business only through that category.
 * Its ProductStatusPrices give it a price per status, and its branch inventories and movements are
 * collections that start empty.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Product
{
    public Guid IdProduct { get; set; }

    public Guid IdCategory { get; set; }

    /// <summary>
    /// Code and Name are nullable, and nothing here makes Code unique.
    /// </summary>
    public string? Code { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual Category IdCategoryNavigation { get; set; } = null!;

    public virtual ICollection<BranchOfficeInventory> BranchOfficeInventories { get; set; } = [];

    public virtual ICollection<MovementInventory> MovementInventories { get; set; } = [];

    public virtual ICollection<ProductStatusPrice> ProductStatusPrices { get; set; } = [];
}
