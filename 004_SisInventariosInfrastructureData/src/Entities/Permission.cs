/*
 * A single permission inside a CategoryPermission, carrying a button name, a detail name and an
 * action detail. It is granted to roles through PermisionRole rows.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Permission
{
    public Guid IdPermission { get; set; }

    /// <summary>
    /// IdCategoryPermission is a non-nullable key, so every permission belongs to exactly one
    /// category.
    /// </summary>
    public Guid IdCategoryPermission { get; set; }

    public string? ButtonName { get; set; }

    public string? NameDetail { get; set; }

    public string? ActionDetail { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual CategoryPermission IdCategoryPermissionNavigation { get; set; } = null!;

    public virtual ICollection<PermisionRole> PermisionRoles { get; set; } = [];
}
