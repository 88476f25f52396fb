/*
 * Names a product status of one business; each ProductStatusPrice pairs a product with one of
 * these statuses, and those pairs are collected here.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class ProductStatus
{
    public Guid IdProductStatus { get; set; }

    public Guid IdBussines { get; set; }

    public string? Name { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<ProductStatusPrice> ProductStatusPrices { get; set; } = [];

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
