/*
 * Represents a business at the top of the model. Branch offices, categories, combos, product
 * statuses, roles and payment types each hold its IdBussines key and appear here as collections
 * that start empty.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Business
{
    public Guid IdBussines { get; set; }

    public string Name { get; set; } = null!;

    public string? Address { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    /// <summary>
    /// CreatedBy is free text, not a user key.
    /// </summary>
    public string? CreatedBy { get; set; }

    public bool? State { get; set; }

    /// <summary>
    /// The logo and banner are raw byte arrays stored on the entity itself and may be null; no
    /// format or size is checked.
    /// </summary>
    public byte[]? LogoData { get; set; }

    public byte[]? BannerData { get; set; }

    public virtual ICollection<BranchOffice> BranchOffices { get; set; } = [];

    public virtual ICollection<Category> Categories { get; set; } = [];

    public virtual ICollection<Combo> Combos { get; set; } = [];

    public virtual ICollection<ProductStatus> ProductStatuses { get; set; } = [];

    public virtual ICollection<Role> Roles { get; set; } = [];

    public virtual ICollection<TypePayment> TypePayments { get; set; } = [];
}
