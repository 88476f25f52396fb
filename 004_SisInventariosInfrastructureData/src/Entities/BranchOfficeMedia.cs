/*
 * Describes one media item of a branch office: a base path, alt text, a main flag and a sort
 * position.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class BranchOfficeMedia
{
    public Guid IdBranchOfficeMedia { get; set; }

    public Guid IdBranchOffice { get; set; }

    public string? AltText { get; set; }

    /// <summary>
    /// IsMain and SortOrder are plain values, and nothing here stops two items of one branch from
    /// both being main or sharing a position.
    /// </summary>
    public bool IsMain { get; set; }

    public int SortOrder { get; set; }

    /// <summary>
    /// MediaPathBase starts as an empty string rather than null.
    /// </summary>
    public string MediaPathBase { get; set; } = "";

    public DateTime CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public virtual BranchOffice IdBranchOfficeNavigation { get; set; } = null!;
}
