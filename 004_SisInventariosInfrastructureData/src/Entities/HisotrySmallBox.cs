/*
 * Records one entry in a small box's history: an amount, detail text, the user, and a TypeSmallBox
 * that classifies the entry.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class HisotrySmallBox
{
    public Guid IdHistorySmallBox { get; set; }

    public Guid IdTypeSmallBox { get; set; }

    public Guid IdSmallBox { get; set; }

    /// <summary>
    /// The amount is stored as given; nothing here updates SmallBox.Amont when an entry is added.
    /// </summary>
    public decimal? Amount { get; set; }

    public string? Detail { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public Guid IdUser { get; set; }

    public virtual SmallBox IdSmallBoxNavigation { get; set; } = null!;

    public virtual TypeSmallBox IdTypeSmallBoxNavigation { get; set; } = null!;
}
