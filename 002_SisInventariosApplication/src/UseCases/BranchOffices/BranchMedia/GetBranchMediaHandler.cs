/*
 * Loads one branch office's media through the repository and maps each record to a BranchMediaDto
 * to answer a MediatR query.
 */
using MediatR;
using SisInventarios.Application.DTOs;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed class GetBranchMediaHandler(IBranchOfficeRepository repo)
    : IRequestHandler<GetBranchMediaQuery, IReadOnlyList<BranchMediaDto>>
{
    public async Task<IReadOnlyList<BranchMediaDto>> Handle(
        GetBranchMediaQuery request, CancellationToken ct)
    {
        var media = await repo.GetMediaAsync(request.BranchOfficeId, ct);
        // Keeps the repository's order; ToList copies the mapped items, so the read-only wrapper
        // sits over a list of its own.
        return media
            .Select(r => new BranchMediaDto(r.Id, r.PathBase, r.AltText, r.IsMain, r.SortOrder))
            .ToList()
            .AsReadOnly();
    }
}
