/*
 * Header of a request between two branch offices, a deposit side and a send side, each with its
 * own user key, plus a manager user, customer contact data and money fields. Dates mark creation,
 * manager action, sending and closing. An optional bill key links the request to a bill, and its
 * DetailRequests start empty.
 */
using System;
using System.Collections.Generic;

namespace SisInventarios.Infrastructure.Data.Entities;

public class EncRequest
{
    public Guid IdEncRequest { get; set; }

    /// <summary>
    /// Both branch keys are nullable and map to separate references, so either side may be absent,
    /// and both may name the same branch.
    /// </summary>
    public Guid? IdBranchOfficeDeposit { get; set; }

    public Guid? IdBranchOfficeSend { get; set; }

    public Guid? IdUserDeposit { get; set; }

    public Guid? IdUserSend { get; set; }

    public Guid? IdUserManager { get; set; }

    public Guid? IdEncBill { get; set; }

    public string? Name { get; set; }

    public string? Address { get; set; }

    public string? Phone { get; set; }

    public string? ObservationRequest { get; set; }

    public string? Gia { get; set; }

    public DateTime? CreateDate { get; set; }

    public DateTime? ManagerDate { get; set; }

    public DateTime? SendDate { get; set; }

    /// <summary>
    /// Total, Advance and Remaining are independent nullable values, and the class does not keep
    /// Remaining equal to Total minus Advance. For example, 100, 40 and 60 only line up if the
    /// caller sets them that way.
    /// </summary>
    public decimal? Total { get; set; }

    public decimal? Advance { get; set; }

    public decimal? Remaining { get; set; }

    /// <summary>
    /// CurrentState is free text kept beside the nullable State and Sale flags, and no set of
    /// allowed values is defined here.
    /// </summary>
    public string? CurrentState { get; set; }

    public bool? State { get; set; }

    public bool? Sale { get; set; }

    public DateTime? CloseDate { get; set; }

    /// <summary>
    /// IdUserClose, like the other user keys, has no navigation reference.
    /// </summary>
    public Guid? IdUserClose { get; set; }

    public string? Invoice { get; set; }

    public virtual ICollection<DetailRequest> DetailRequests { get; set; } = [];

    public virtual BranchOffice? IdBranchOfficeDepositNavigation { get; set; }

    public virtual BranchOffice? IdBranchOfficeSendNavigation { get; set; }

    public virtual EncBill? IdEncBillNavigation { get; set; }
}
