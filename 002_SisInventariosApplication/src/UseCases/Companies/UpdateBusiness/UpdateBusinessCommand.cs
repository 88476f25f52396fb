/*
 * Loads a business and applies the new name, address, logo and banner through the entity's own
 * Update method. It then passes the entity to the repository and commits once with the unit of
 * work.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Companies.UpdateBusiness;

public sealed record UpdateBusinessCommand(
    Guid Id,
    string Name,
    string? Address,
    byte[]? LogoData,
    byte[]? BannerData) : IRequest<Unit>;

public sealed class UpdateBusinessHandler(IBusinessRepository repo, IUnitOfWork uow)
    : IRequestHandler<UpdateBusinessCommand, Unit>
{
    public async Task<Unit> Handle(UpdateBusinessCommand request, CancellationToken ct)
    {
        // An unknown id throws InvalidOperationException before the entity is touched or anything
        // is saved.
        var business = await repo.GetByIdAsync(request.Id, ct)
            ?? throw new InvalidOperationException("Empresa no encontrada.");

        business.Update(request.Name, request.Address, request.LogoData, request.BannerData);

        await repo.UpdateAsync(business, ct);
        await uow.SaveChangesAsync(ct);
        return Unit.Value;
    }
}
