/*
 * Holds a permission type that category permission rows reference through the CategoryPermissions
 * collection.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class TypePermission
{
    public Guid IdTypePermission { get; set; }

    public string? Name { get; set; }

    public string? Descrption { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<CategoryPermission> CategoryPermissions { get; set; } = new List<CategoryPermission>();
}
