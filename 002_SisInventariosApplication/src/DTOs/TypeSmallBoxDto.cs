/*
 * Sealed immutable record pairing an identifier with a description and a type string.
 */
using MediatR;

namespace SisInventarios.Application.DTOs;

public sealed record TypeSmallBoxDto(
    Guid Id, 
    string Description,
    string Type);
