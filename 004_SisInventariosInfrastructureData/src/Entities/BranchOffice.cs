/*
 * Models a branch office of one business, with its contact and location data and collections of
 * the rows tied to it: inventory, users, bills, payments, requests, movements, repairs and small
 * boxes. Every collection starts empty rather than null. The two reference properties pair with
 * the IdBussines and IdDepartment keys.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class BranchOffice
{
    public Guid IdBranchOffice { get; set; }

    public Guid IdBussines { get; set; }

    /// <summary>
    /// Name is declared non-nullable but initialised with null!, which only silences the compiler
    /// warning; a new object holds null until a value is assigned.
    /// </summary>
    public string Name { get; set; } = null!;

    public string? Address { get; set; }

    public string? Phone { get; set; }

    /// <summary>
    /// The department key is nullable, as is IdDepartmentNavigation below, so a branch can exist
    /// without a department.
    /// </summary>
    public Guid? IdDepartment { get; set; }

    public string? Hours { get; set; }

    /// <summary>
    /// Latitude and Longitude are kept as text, so no numeric range is checked here.
    /// </summary>
    public string? Latitude { get; set; }

    public string? Longitude { get; set; }

    public string? WhatsappNumber { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? UpdateDate { get; set; }

    public bool? State { get; set; }

    public virtual ICollection<BranchOfficeMedia> Media { get; set; } = [];

    public virtual ICollection<BranchOfficeInventory> BranchOfficeInventories { get; set; } = [];

    public virtual ICollection<BranchOfficeUser> BranchOfficeUsers { get; set; } = [];

    public virtual ICollection<Change> Changes { get; set; } = [];

    public virtual ICollection<EncBill> EncBills { get; set; } = [];

    public virtual ICollection<EncPaymentBill> EncPaymentBills { get; set; } = [];

    /// <summary>
    /// EncRequest references BranchOffice twice, once as the deposit side and once as the send
    /// side, and each side has its own collection here. A single request can therefore appear under
    /// two different branches.
    /// </summary>
    public virtual ICollection<EncRequest> EncRequestIdBranchOfficeDepositNavigations { get; set; } = [];

    public virtual ICollection<EncRequest> EncRequestIdBranchOfficeSendNavigations { get; set; } = [];

    public virtual ICollection<MovementInventory> MovementInventories { get; set; } = [];

    public virtual Department? IdDepartmentNavigation { get; set; }

    public virtual Business IdBussinesNavigation { get; set; } = null!;

    public virtual ICollection<Repair> Repairs { get; set; } = [];

    public virtual ICollection<SmallBox> SmallBoxes { get; set; } = [];
}
