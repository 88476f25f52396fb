/*
 * Holds one label/value specification line of a web product. An optional GroupName groups lines,
 * and SortOrder orders them.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class WebProductSpec
{
    public Guid IdWebProductSpec { get; set; }

    public Guid IdWebProduct { get; set; }

    public string? GroupName { get; set; }

    public string Label { get; set; } = "";

    public string Value { get; set; } = "";

    public int SortOrder { get; set; }

    public virtual WebProduct IdWebProductNavigation { get; set; } = null!;
}
