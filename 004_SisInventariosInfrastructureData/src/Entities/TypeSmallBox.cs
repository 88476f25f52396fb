/*
 * Holds a small-box type that history small-box rows reference through the HisotrySmallBoxes
 * collection.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class TypeSmallBox
{
    public Guid IdTypeSmallBox { get; set; }

    public string? Description { get; set; }

    public string? Type { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<HisotrySmallBox> HisotrySmallBoxes { get; set; } = new List<HisotrySmallBox>();
}
