/*
 * Groups permissions under one permission type and is granted to roles through
 * CategoryPermissionRole rows; Permissions and CategoryPermissionRoles start as empty collections.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class CategoryPermission
{
    public Guid IdCategoryPermission { get; set; }

    public Guid IdTypePermission { get; set; }

    /// <summary>
    /// Name is nullable here, so a permission category can exist without one.
    /// </summary>
    public string? Name { get; set; }

    public string? Description { get; set; }

    public string? ButtonName { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<CategoryPermissionRole> CategoryPermissionRoles { get; set; } = [];

    public virtual ICollection<Permission> Permissions { get; set; } = [];

    public virtual TypePermission IdTypePermissionNavigation { get; set; } = null!;
}
