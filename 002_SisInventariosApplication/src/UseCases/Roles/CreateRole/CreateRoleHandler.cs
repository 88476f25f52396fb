/*
 * Creates a role in a business after rejecting a name already taken in that business. The four
 * flags travel unchanged from the command to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Roles.CreateRole;

public sealed class CreateRoleHandler : IRequestHandler<CreateRoleCommand, Unit>
{
    private readonly IRoleRepository _repo;
    public CreateRoleHandler(IRoleRepository repo) => _repo = repo;

    public async Task<Unit> Handle(CreateRoleCommand request, CancellationToken cancellationToken)
    {
        // Only name, business and token are supplied, with the token passed by name, so any
        // optional parameters between them keep their defaults. A name match throws before
        // CreateAsync.
        if (await _repo.NameExistsAsync(request.Name, request.BusinessId, ct: cancellationToken))
            throw new InvalidOperationException(
                $"Ya existe un rol con el nombre \"{request.Name}\".");

        await _repo.CreateAsync(
            request.BusinessId,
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
