/*
 * Defines a role of one business, with flags covering sales deletion and what its holders can
 * view. It grants permissions through both PermisionRole and CategoryPermissionRole rows.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Role
{
    public Guid IdRole { get; set; }

    public Guid IdBussines { get; set; }

    public string Name { get; set; } = null!;

    public string? Description { get; set; }

    public bool? State { get; set; }

    /// <summary>
    /// The four flags are nullable bools, and code reading them must decide how to treat null,
    /// which is neither true nor false.
    /// </summary>
    public bool? DeleteSales { get; set; }

    public bool? ViewInventoryBranch { get; set; }

    public bool? ViewSalesBranch { get; set; }

    public bool? ViewInvestedValue { get; set; }

    public virtual ICollection<CategoryPermissionRole> CategoryPermissionRoles { get; set; } = [];

    public virtual ICollection<PermisionRole> PermisionRoles { get; set; } = [];

    public virtual Business IdBussinesNavigation { get; set; } = null!;
}
