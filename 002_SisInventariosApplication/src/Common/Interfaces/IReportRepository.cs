/*
 * Report queries: an inventory report with optional branch, category and status filters plus a
 * list of allowed branches, and a sales report for one branch over a from–to range.
 */
using SisInventarios.Application.DTOs.Reports;

namespace SisInventarios.Application.Common.Interfaces;

public interface IReportRepository
{
    Task<InventoryReportDto> GetInventoryReportAsync(Guid businessId, Guid? branchOfficeId, Guid? categoryId, Guid? productStatusId,
        IReadOnlyCollection<Guid>? allowedBranchIds, CancellationToken ct = default);
    Task<DailyReportDto> GetDailyReportAsync(Guid businessId, Guid branchOfficeId, DateTime from, DateTime to, CancellationToken ct = default);
}
