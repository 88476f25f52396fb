/*
 * MediatR request for a role's button assignments on one screen.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetButtonAssignments;

public sealed record GetButtonAssignmentsQuery(Guid RoleId, Guid ScreenId)
    : IRequest<IReadOnlyList<ButtonAssignmentDto>>;
