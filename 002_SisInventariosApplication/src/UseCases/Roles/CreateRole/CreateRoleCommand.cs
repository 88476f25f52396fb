/*
 * Describes a new role for a business: name, description and four boolean flags such as
 * DeleteSales and ViewInvestedValue.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Roles.CreateRole;

public sealed record CreateRoleCommand(
    Guid   BusinessId,
    string Name,
    string Description,
    bool   DeleteSales,
    bool   ViewInventoryBranch,
    bool   ViewSalesBranch,
    bool   ViewInvestedValue) : IRequest<Unit>;
