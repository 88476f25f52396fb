/*
 * Carries the new values for one branch office, plus the full set of user ids to assign to it.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.UpdateBranchOffice;

public sealed record UpdateBranchOfficeCommand(
    Guid Id,
    string Name,
    string? Address,
    string? Phone,
    Guid? IdDepartment,
    string? Hours,
    string? Latitude,
    string? Longitude,
    string? WhatsappNumber,
    IReadOnlyList<Guid> AssignedUserIds
) : IRequest<Unit>;
