/*
 * Holds the current amount of a small box for one branch office, together with its history
 * entries.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class SmallBox
{
    public Guid IdSmallBox { get; set; }

    /// <summary>
    /// Amont is stored directly; nothing here recomputes it from HisotrySmallBoxes, so the two can
    /// differ.
    /// </summary>
    public decimal? Amont { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid IdBranchOffice { get; set; }

    public virtual ICollection<HisotrySmallBox> HisotrySmallBoxes { get; set; } = [];

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;
}
