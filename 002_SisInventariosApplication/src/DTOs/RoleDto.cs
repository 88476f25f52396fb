/*
 * Sealed record for a role: name, optional description and four boolean flags.
 */
namespace SisInventarios.Application.DTOs;

public sealed record RoleDto(Guid Id, string Name, string? Description, bool DeleteSales, bool ViewInventoryBranch, bool ViewSalesBranch, bool ViewInvestedValue);
