/*
 * Creates a business through the Business.Create factory, recording the current user's name as its
 * creator. It adds the business to the repository, commits through the unit of work, and returns
 * the new business's id.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Entities;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Companies.CreateBusiness;

public sealed record CreateBusinessCommand(
    string Name,
    string? Address,
    byte[]? LogoData,
    byte[]? BannerData) : IRequest<Guid>;

public sealed class CreateBusinessHandler(IBusinessRepository repo, ICurrentUserService currentUser, IUnitOfWork uow)
    : IRequestHandler<CreateBusinessCommand, Guid>
{
    public async Task<Guid> Handle(CreateBusinessCommand request, CancellationToken ct)
    {
        var business = Business.Create(request.Name, request.Address, currentUser.UserName,
            request.LogoData, request.BannerData);

        await repo.AddAsync(business, ct);
        await uow.SaveChangesAsync(ct);
        // The id is read from the entity after the save has finished.
        return business.Id;
    }
}
