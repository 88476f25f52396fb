/*
 * Models a branch that belongs to one business through BusinessId, with optional contact,
 * schedule, location and department data. Instances come from one of two factories. Create trims
 * text, assigns a new Id, marks the branch active and stamps CreateDate. Reconstitute copies
 * stored values untouched. After that, Update and Deactivate are the only mutators, and both stamp
 * UpdateDate with local time.
 */
namespace SisInventarios.Domain.Entities;

/// <summary>
/// Representa un local o sucursal de un negocio, indicando los teléfonos, horarios, ubicación y redes sociales disponibles.
/// </summary>
public sealed class BranchOffice
{
    public Guid Id { get; private set; }
    public Guid BusinessId { get; private set; }
    public string Name { get; private set; } = string.Empty;
    public string? Address { get; private set; }
    public string? Phone { get; private set; }
    /// <summary>
    /// A nullable reference to a department; nothing here checks that the department exists.
    /// </summary>
    public Guid? IdDepartment { get; private set; }
    public string? Hours { get; private set; }
    /// <summary>
    /// Latitude and Longitude are kept as trimmed text rather than numbers, so no format or range
    /// check applies to them.
    /// </summary>
    public string? Latitude { get; private set; }
    public string? Longitude { get; private set; }
    public string? WhatsappNumber { get; private set; }
    /// <summary>
    /// Create sets this to true, and only Deactivate clears it; no member here sets it back to
    /// true.
    /// </summary>
    public bool IsActive { get; private set; }
    public DateTime? CreateDate { get; private set; }
    /// <summary>
    /// Stays null after Create until Update or Deactivate runs.
    /// </summary>
    public DateTime? UpdateDate { get; private set; }

    /// <summary>
    /// Private, so outside code must go through Create or Reconstitute, whose object initializers
    /// can still reach the private setters.
    /// </summary>
    private BranchOffice() { }

    // Factory method
    public static BranchOffice Create(
        Guid businessId, string name, string? address, string? phone,
        Guid? idDepartment, string? hours,
        string? latitude, string? longitude, string? whatsappNumber)
        => new()
        {
            Id = Guid.NewGuid(), BusinessId = businessId, Name = name.Trim(),
            Address = address?.Trim(), Phone = phone?.Trim(), IdDepartment = idDepartment,
            Hours = hours?.Trim(), Latitude = latitude?.Trim(),
            Longitude = longitude?.Trim(), WhatsappNumber = whatsappNumber?.Trim(),
            IsActive = true, CreateDate = DateTime.Now
        };

    // Reconstrucción desde DB (sin setters públicos)
    public static BranchOffice Reconstitute(
        Guid id, Guid businessId, string name, string? address, string? phone, Guid? idDepartment,
        string? hours, string? latitude, string? longitude, string? whatsappNumber, bool isActive, DateTime? createDate, DateTime? updateDate)
        => new()
        {
            Id = id, BusinessId = businessId, Name = name, Address = address,
            Phone = phone, IdDepartment = idDepartment, Hours = hours,
            Latitude = latitude, Longitude = longitude, WhatsappNumber = whatsappNumber,
            IsActive = isActive, CreateDate = createDate, UpdateDate = updateDate
        };

    // Métodos de dominio
    public void Update(
        string name, string? address, string? phone,
        Guid? idDepartment, string? hours,
        string? latitude, string? longitude, string? whatsappNumber)
    {
        // A null name throws NullReferenceException from Trim, while null optional fields stay
        // null through ?. operators. Id, BusinessId, IsActive and CreateDate keep their current
        // values.
        Name = name.Trim(); Address = address?.Trim();
        Phone = phone?.Trim(); IdDepartment = idDepartment;
        Hours = hours?.Trim(); Latitude = latitude?.Trim();
        Longitude = longitude?.Trim(); WhatsappNumber = whatsappNumber?.Trim();
        UpdateDate = DateTime.Now;
    }
    public void Deactivate()
    {
        // Only sets the flag and the timestamp; nothing here stops Update from being called later.
        IsActive = false;
        UpdateDate = DateTime.Now;
    }
}
