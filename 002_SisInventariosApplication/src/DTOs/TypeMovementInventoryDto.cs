/*
 * Immutable record holding a movement type's identifier and name, compared by value.
 */
using MediatR;

namespace SisInventarios.Application.DTOs;

public record TypeMovementInventoryDto(Guid Id, string Name);
