/*
 * Read model of a button, flagged with whether it is assigned to a role.
 */
namespace SisInventarios.Application.DTOs;

public sealed record ButtonAssignmentDto(
    Guid Id,
    string Name,
    string ButtonName,
    bool IsAssigned);
