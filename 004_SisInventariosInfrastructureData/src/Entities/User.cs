/*
 * Holds a user account, tied by optional keys to a business and a role, with a required Username
 * and Password.
 */
using System;

namespace SisInventarios.Infrastructure.Data.Entities;

public class User
{
    public Guid IdUser { get; set; }

    /// <summary>
    /// These keys are nullable, and this class declares no navigations for them.
    /// </summary>
    public Guid? IdBussines { get; set; }

    public Guid? IdRole { get; set; }

    public string Username { get; set; } = null!;

    /// <summary>
    /// Declared non-nullable with a null! initializer, so the caller must assign it before saving.
    /// </summary>
    public string Password { get; set; } = null!;

    public string? FirstName { get; set; }

    public string? LastName { get; set; }

    public string? Email { get; set; }

    public string? Phone { get; set; }

    public string? Address { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? Sysadmin { get; set; }

    public bool? State { get; set; }
}
