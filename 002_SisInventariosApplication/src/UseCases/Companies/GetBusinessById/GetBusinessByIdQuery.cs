/*
 * Looks up one business by id through the repository and maps it to a BusinessDto, returning null
 * instead of throwing when no business has that id.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Companies.GetBusinessById;

public sealed record GetBusinessByIdQuery(Guid Id) : IRequest<BusinessDto?>;

public sealed class GetBusinessByIdHandler(IBusinessRepository repo)
    : IRequestHandler<GetBusinessByIdQuery, BusinessDto?>
{
    public async Task<BusinessDto?> Handle(GetBusinessByIdQuery request, CancellationToken ct)
    {
        var b = await repo.GetByIdAsync(request.Id, ct);
        // Callers must handle the null result. The DTO takes id, name, address, logo bytes, banner
        // bytes and creation date straight from the entity.
        return b is null ? null : new BusinessDto(b.Id, b.Name, b.Address, b.LogoData, b.BannerData, b.CreateDate);
    }
}
