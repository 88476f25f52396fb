/*
 * Joins one CategoryPermission to one Role and records when the link was created; each key has a
 * required navigation reference, and the class itself does not stop the same pair from being
 * linked twice.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class CategoryPermissionRole
{
    public Guid IdCategoryPermissionRole { get; set; }

    public Guid IdCategoryPermission { get; set; }

    public Guid IdRole { get; set; }

    public DateTime? CreateDate { get; set; }

    public virtual CategoryPermission IdCategoryPermissionNavigation { get; set; } = null!;

    public virtual Role IdRoleNavigation { get; set; } = null!;
}
