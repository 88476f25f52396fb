/*
 * Immutable screen record that adds an IsAssigned flag to the same fields ScreenDto carries.
 */
using System;

namespace SisInventarios.Application.DTOs;

public sealed record ScreenAssignmentDto(
    Guid Id,
    string Name,
    string Description,
    string ButtonName,
    bool IsAssigned);
