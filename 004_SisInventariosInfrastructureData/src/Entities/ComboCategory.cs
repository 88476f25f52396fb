/*
 * Ties a category to a combo with a nullable Amount and holds required references to both.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class ComboCategory
{
    public Guid IdComboCategory { get; set; }

    public Guid IdCategory { get; set; }

    public Guid IdCombo { get; set; }

    public int? Amount { get; set; }

    public virtual Category IdCategoryNavigation { get; set; } = null!;

    public virtual Combo IdComboNavigation { get; set; } = null!;
}
