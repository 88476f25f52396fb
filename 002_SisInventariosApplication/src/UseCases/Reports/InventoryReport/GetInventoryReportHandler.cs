/*
 * Serves an inventory report query through MediatR. The handler first uses BranchScope to check
 * that the current user may see the requested branch. It then passes the query's filters and the
 * user's allowed branch set to the report repository and returns that DTO unchanged.
 */
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Reports;
using MediatR;

namespace SisInventarios.Application.UseCases.Reports.InventoryReport;

public sealed record GetInventoryReportQuery(
    Guid BusinessId,
    Guid? BranchOfficeId,
    Guid? CategoryId,
    Guid? ProductStatusId
) : IRequest<InventoryReportDto>;

public sealed class GetInventoryReportHandler
    : IRequestHandler<GetInventoryReportQuery, InventoryReportDto>
{
    private readonly IReportRepository         _repo;
    private readonly ICurrentUserService       _user;

    public GetInventoryReportHandler(IReportRepository repo, ICurrentUserService user)
    { _repo = repo; _user = user; }

    public async Task<InventoryReportDto> Handle(
        GetInventoryReportQuery query, CancellationToken ct)
    {
        // The check runs before the query, so the repository is called only if EnsureAllowed
        // returns normally.
        Common.BranchScope.EnsureAllowed(_user, query.BranchOfficeId);
        return await _repo.GetInventoryReportAsync(
            query.BusinessId, query.BranchOfficeId,
            query.CategoryId, query.ProductStatusId,
            Common.BranchScope.AllowedFor(_user), ct);
    }
}
