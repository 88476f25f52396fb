/*
 * Holds the owning business profile, including optional logo and banner image bytes, and follows
 * the same Create/Reconstitute/Update/Deactivate pattern as the branch entity. Create trims text,
 * generates the Id, marks the business active and stamps CreateDate. Reconstitute copies database
 * values unchanged.
 */
namespace SisInventarios.Domain.Entities;

/// <summary>
/// Representa el perfil principal (marca o negocio dueño) del cual dependen los locales.
/// </summary>
public sealed class Business
{
    public Guid Id { get; private set; }
    public string Name { get; private set; } = string.Empty;
    public string? Address { get; private set; }
    /// <summary>
    /// Set only at creation; it is never trimmed, and Update does not touch it.
    /// </summary>
    public string? CreatedBy { get; private set; }
    public bool IsActive { get; private set; }
    /// <summary>
    /// The image properties hold the array references passed in, because assigning an array does
    /// not copy it. A caller that later changes its array therefore changes what this entity holds.
    /// </summary>
    public byte[]? LogoData { get; private set; }
    public byte[]? BannerData { get; private set; }
    public DateTime? CreateDate { get; private set; }
    public DateTime? UpdateDate { get; private set; }

    // Constructor para EF Core / Dapper
    private Business() { }

    // Factory method — única forma de crear un Business dentro del dominio
    public static Business Create(string name, string? address, string? createdBy,
        byte[]? logoData = null, byte[]? bannerData = null)
        => new()
        {
            Id        = Guid.NewGuid(),
            Name      = name.Trim(),
            Address   = address?.Trim(),
            CreatedBy = createdBy,
            IsActive  = true,
            LogoData  = logoData,
            BannerData = bannerData,
            CreateDate = DateTime.Now
        };

    // Reconstrucción desde DB (sin setters públicos)
    public static Business Reconstitute(Guid id, string name, string? address,
        string? createdBy, bool isActive, byte[]? logoData, byte[]? bannerData, DateTime? createDate, DateTime? updateDate)
        => new()
        {
            Id        = id,
            Name      = name,
            Address   = address,
            CreatedBy = createdBy,
            IsActive  = isActive,
            LogoData  = logoData,
            BannerData = bannerData,
            CreateDate = createDate,
            UpdateDate = updateDate
        };

    // Métodos de dominio
    public void Update(string name, string? address, byte[]? logoData, byte[]? bannerData)
    {
        Name      = name.Trim();
        Address   = address?.Trim();
        // Logo and banner are overwritten with whatever is passed, so passing null clears an
        // existing image instead of keeping it.
        LogoData  = logoData;
        BannerData = bannerData;
        UpdateDate = DateTime.Now;
    }

    public void Deactivate()
    {
        // Only flips the flag and stamps the date; the branches tied to this business are not
        // touched here.
        IsActive   = false;
        UpdateDate = DateTime.Now;
    }
}
