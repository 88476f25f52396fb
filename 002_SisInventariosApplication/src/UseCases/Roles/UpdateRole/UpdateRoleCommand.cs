/*
 * Carries a role's new name, description and four permission flags; BusinessId scopes the
 * duplicate-name check.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.UpdateRole;

public sealed record UpdateRoleCommand(
    Guid   Id,
    Guid   BusinessId,
    string Name,
    string Description,
    bool   DeleteSales,
    bool   ViewInventoryBranch,
    bool   ViewSalesBranch,
    bool   ViewInvestedValue) : IRequest<Unit>;
