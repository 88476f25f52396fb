/*
 * Immutable screen record with identifier, name, description and button name, and no assignment
 * flag.
 */
using System;

namespace SisInventarios.Application.DTOs;

public sealed record ScreenDto(
    Guid Id,
    string Name,
    string Description,
    string ButtonName);
