/*
 * Carries the data for a new branch office, the users to assign and the small box's opening
 * balance; handling it yields the new branch's Guid.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.CreateBranchOffice;

public sealed record CreateBranchOfficeCommand(
    Guid BusinessId,
    string Name,
    string? Address,
    string? Phone,
    Guid? IdDepartment,
    string? Hours,
    string? Latitude,
    string? Longitude,
    string?  WhatsappNumber,
    IReadOnlyList<Guid> AssignedUserIds,
    decimal InitialBalance
): IRequest<Guid>;
