/*
 * Represents a login account tied to an optional business and role, with nullable Sysadmin and
 * State columns exposed through non-null derived properties. Create builds an active user who is
 * not a sysadmin. Update rewrites the profile fields and keeps the stored password when none is
 * given, and Deactivate performs the logical delete through State.
 */
namespace SisInventarios.Domain.Entities;

public sealed class User
{
    public Guid     Id           { get; private set; }
    public string   FirstName    { get; private set; } = default!;
    public string   LastName     { get; private set; } = default!;
    public string   UserName     { get; private set; } = string.Empty;
    public string   Password     { get; private set; } = string.Empty;
    public string   Email        { get; private set; } = default!;
    public string?  Phone        { get; private set; }
    public string?  Address      { get; private set; }
    public bool?    Sysadmin     { get; private set; }
    public bool?    State        { get; private set; } // true = activo, false = eliminado lógico
    public Guid?    BusinessId   { get; private set; }
    public Guid?    RoleId       { get; private set; }

    private User() { } // Dapper

    // Propiedades de derivación para código existente
    public bool IsActive   => State != false;
    /// <summary>
    /// A null Sysadmin is treated as not an administrator.
    /// </summary>
    public bool IsSysAdmin => Sysadmin ?? false;

    /// <summary>
    /// Falls back to UserName when both names are blank. Otherwise it joins the names and trims the
    /// result, so FirstName "Ana" with an empty LastName gives "Ana" with no trailing space.
    /// </summary>
    public string FullName => string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName) ? UserName :
        $"{FirstName} {LastName}".Trim();

    // Creación de nuevo registro
    public static User Create(
        Guid businessId,
        Guid? roleId,
        string username,
        string encryptedPassword,
        string firstName,
        string lastName,
        string email,
        string? phone,
        string? address)
        => new()
        {
            Id         = Guid.NewGuid(),
            BusinessId = businessId,
            RoleId     = roleId,
            UserName   = username,
            Password   = encryptedPassword,
            FirstName  = firstName,
            LastName   = lastName,
            Email      = email,
            Phone      = phone,
            Address    = address,
            Sysadmin   = false,
            State      = true
        };

    // Actualización parcial
    public void Update(
        Guid? roleId,
        string username,
        string? encryptedPassword,
        string firstName,
        string lastName,
        string email,
        string? phone,
        string? address)
    {
        // BusinessId, Sysadmin and State are left unchanged by this method.
        RoleId    = roleId;
        UserName  = username;
        // A null password keeps the current Password, so profile edits need not resend it. An
        // empty string still overwrites it.
        if (encryptedPassword is not null) Password = encryptedPassword;
        FirstName = firstName;
        LastName  = lastName;
        Email     = email;
        Phone     = phone;
        Address   = address;
    }
    /// <summary>
    /// User has no date fields, so deactivation records no timestamp.
    /// </summary>
    public void Deactivate() => State = false;
}
