/*
 * Read model of a department: id, code and name.
 */
namespace SisInventarios.Application.DTOs;

public sealed record DepartmentDto(
    Guid Id,
    string Code,
    string Name);
