/*
 * Pairs one product with one product status and gives that pair a price and a minimum price. Most
 * of the model points here rather than at Product directly: inventory rows, bill and request
 * lines, combo entries, movements, repairs and both sides of a Change all carry
 * IdProductStatusPrice.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class ProductStatusPrice
{
    public Guid IdProductStatusPrice { get; set; }

    public Guid IdProductStatus { get; set; }

    public Guid IdProduct { get; set; }

    /// <summary>
    /// Price and MinimunPrice are both nullable and stored independently, and nothing here checks
    /// that the minimum stays at or below the price.
    /// </summary>
    public decimal? Price { get; set; }

    public decimal? MinimunPrice { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public virtual ICollection<BranchOfficeInventory> BranchOfficeInventories { get; set; } = [];

    /// <summary>
    /// There are two Change collections because Change references this type twice, once as the
    /// previous entry and once as the new entry.
    /// </summary>
    public virtual ICollection<Change> ChangeIdProductStatusPriceLastNavigations { get; set; } = [];

    public virtual ICollection<Change> ChangeIdProductStatusPriceNewNavigations { get; set; } = [];

    public virtual ICollection<ComboProduct> ComboProducts { get; set; } = [];

    public virtual ICollection<DetailBill> DetailBills { get; set; } = [];

    public virtual ICollection<DetailRequest> DetailRequests { get; set; } = [];

    public virtual ICollection<MovementInventory> MovementInventories { get; set; } = [];

    public virtual Product IdProductNavigation { get; set; } = null!;

    public virtual ProductStatus IdProductStatusNavigation { get; set; } = null!;

    public virtual ICollection<Repair> Repairs { get; set; } = [];
}
