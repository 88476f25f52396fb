/*
 * Joins one Permission to one Role with a creation date; Role.PermisionRoles and
 * Permission.PermisionRoles are the other ends of the link.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class PermisionRole
{
    public Guid IdPermissionRole { get; set; }

    public Guid IdRole { get; set; }

    public Guid IdPermission { get; set; }

    public DateTime? CreateDate { get; set; }

    public virtual Permission IdPermissionNavigation { get; set; } = null!;

    public virtual Role IdRoleNavigation { get; set; } = null!;
}
