/*
 * MediatR request for the screen assignments of one role, by id.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Roles.GetScreenAssignments;

public sealed record GetScreenAssignmentsQuery(Guid RoleId)
    : IRequest<IReadOnlyList<ScreenAssignmentDto>>;
