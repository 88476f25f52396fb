/*
 * Builds the branch office list for display. It loads branches for one business or for every
 * business. It then joins in per-branch user counts, each branch's small-box id and amount, and
 * business names from three separate lookups. Finally it drops inactive branches before mapping to
 * DTOs.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.GetAllBranchOffices;

/// <summary>Sucursales activas de la empresa indicada; sin empresa (SysAdmin), las de todas.</summary>
public sealed record GetAllBranchOfficesQuery(Guid? BusinessId) : IRequest<IReadOnlyList<BranchOfficeDto>>;

public sealed class GetAllBranchOfficesHandler(
    IBranchOfficeRepository repo,
    ISmallBoxRepository smallBoxRepo,
    IBusinessRepository businessRepo)
    : IRequestHandler<GetAllBranchOfficesQuery, IReadOnlyList<BranchOfficeDto>>
{
    public async Task<IReadOnlyList<BranchOfficeDto>> Handle(GetAllBranchOfficesQuery request, CancellationToken ct)
    {
        // A null BusinessId falls through to GetAllAsync, which loads branches of every business.
        var branches = request.BusinessId is { } businessId
            ? await repo.GetByBusinessIdAsync(businessId, ct)
            : await repo.GetAllAsync(ct);

        // Counts cover all branches whatever the filter. A branch with no entry gets the default
        // value through GetValueOrDefault.
        var userCounts = await repo.GetUserCountsByBranchAsync(ct);
        // Small boxes are requested for every loaded branch, including inactive ones that are
        // removed later.
        var boxes = await smallBoxRepo.GetAmountsByBranchOfficesAsync(branches.Select(b => b.Id).ToList(), ct);
        // Keyed by business id. A branch whose business is not found gets a null business name.
        var names = (await businessRepo.GetAllAsync(ct)).ToDictionary(b => b.Id, b => b.Name);

        // The IsActive filter runs in memory after the lookups, so inactive branches never reach
        // the result.
        return branches
            .Where(b => b.IsActive)
            .Select(b =>
            {
                // A branch without a small box gets null for both the box id and its amount.
                var hasBox = boxes.TryGetValue(b.Id, out var box);
                return new BranchOfficeDto(
                    b.Id, b.BusinessId, b.Name, b.Address, b.Phone, b.IdDepartment, b.Hours,
                    b.Latitude, b.Longitude, b.WhatsappNumber,
                    names.GetValueOrDefault(b.BusinessId),
                    userCounts.GetValueOrDefault(b.Id),
                    b.IsActive, b.CreateDate,
                    hasBox ? box.Id : null,
                    hasBox ? box.Amount : null);
            })
            .ToList()
            .AsReadOnly();
    }
}
