/*
 * Represents a product category scoped to one business, with State serving as its active flag.
 * Unlike the other entities, it stores name and description without trimming, and it also stamps
 * UpdateDate at creation.
 */
namespace SisInventarios.Domain.Entities;

/// <summary>
/// Representa una clasificación o línea de productos dentro del catálogo (ej. Abarrotes, Licores).
/// </summary>
public sealed class Category
{
    public Guid Id { get; private set; }
    public Guid BusinessId { get; private set; }
    public string Name { get; private set; } = string.Empty;
    public string? Description { get; private set; }
    public bool State { get; private set; }
    public DateTime CreateDate { get; private set; }
    public DateTime UpdateDate { get; private set; }

    /// <summary>
    /// Only Create builds instances; this class has no Reconstitute factory.
    /// </summary>
    private Category() { }

    /// <summary>
    /// CreateDate and UpdateDate come from two separate DateTime.Now reads, so they can differ by a
    /// few ticks.
    /// </summary>
    public static Category Create(Guid businessId, string name, string? description)
        => new()
        {
            Id          = Guid.NewGuid(),
            BusinessId  = businessId,
            Name        = name,
            Description = description,
            State       = true,
            CreateDate  = DateTime.Now,
            UpdateDate  = DateTime.Now
        };

    public void Update(string name, string? description)
    {
        Name        = name;
        Description = description;
        UpdateDate  = DateTime.Now;
    }

    public void Deactivate()
    {
        // Marks the category inactive instead of removing it; nothing here sets State back to
        // true.
        State      = false;
        UpdateDate = DateTime.Now;
    }
}
