/*
 * Immutable record holding a product status's identifier, name and optional creation date.
 */
namespace SisInventarios.Application.DTOs;

public sealed record ProductStatusDto(
    Guid Id,
    string Name,
    DateTime? CreateDate
);
