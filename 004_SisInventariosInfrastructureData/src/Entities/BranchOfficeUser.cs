/*
 * Assigns a user to a branch office, with dates and a nullable state flag; only the branch side
 * has a navigation reference, and the user is held by IdUser alone.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class BranchOfficeUser
{
    public Guid IdBranchOfficeUser { get; set; }

    public Guid IdBranchOffice { get; set; }

    public Guid IdUser { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;
}
