/*
 * Lists businesses for display. It loads all of them, keeps only active ones, and maps each to a
 * BusinessDto that includes the logo and banner bytes.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.Companies.GetAllBusinesses;

public sealed record GetAllBusinessesQuery() : IRequest<IReadOnlyList<BusinessDto>>;

public sealed class GetAllBusinessesHandler(IBusinessRepository repo)
    : IRequestHandler<GetAllBusinessesQuery, IReadOnlyList<BusinessDto>>
{
    public async Task<IReadOnlyList<BusinessDto>> Handle(GetAllBusinessesQuery request, CancellationToken ct)
    {
        var businesses = await repo.GetAllAsync(ct);
        // Inactive businesses are filtered in memory after GetAllAsync loads every business.
        return businesses
            .Where(b => b.IsActive)
            .Select(b => new BusinessDto(b.Id, b.Name, b.Address, b.LogoData, b.BannerData, b.CreateDate))
            .ToList()
            .AsReadOnly();
    }
}
