/*
 * Updates a role in two awaited steps, a duplicate-name check within the business and then a
 * repository update, and the update runs only when the check finds no clash.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.UpdateRole;

public sealed class UpdateRoleHandler : IRequestHandler<UpdateRoleCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public UpdateRoleHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(UpdateRoleCommand request, CancellationToken cancellationToken)
    {
        // Duplicate check scoped to business, excluding current role
        if (await _repo.NameExistsAsync(request.Name, request.BusinessId, excludeId: request.Id, cancellationToken))
            throw new InvalidOperationException(
                $"Ya existe otro rol con el nombre \"{request.Name}\".");

        // BusinessId is not passed to UpdateAsync; it only scopes the preceding name check, so the
        // update targets the role by Id alone.
        await _repo.UpdateAsync(
            request.Id,
            request.Name,
            request.Description,
            request.DeleteSales,
            request.ViewInventoryBranch,
            request.ViewSalesBranch,
            request.ViewInvestedValue,
            cancellationToken);

        return Unit.Value;
    }
}
