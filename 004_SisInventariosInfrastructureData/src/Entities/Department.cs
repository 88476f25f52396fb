/*
 * Lists a department by code and name, both of which start as empty strings, together with the
 * branch offices that point to it.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class Department
{
    public Guid IdDepartment { get; set; }

    public string Code { get; set; } = "";

    public string Name { get; set; } = "";
    public virtual ICollection<BranchOffice> BranchOffices { get; set; } = [];
}
