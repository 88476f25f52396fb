/*
 * Produces a sales report for one branch office over a date range. The handler first checks that
 * the current session user may see the requested branch office, then hands the whole computation
 * to the report repository.
 */
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Reports;
using MediatR;

namespace SisInventarios.Application.UseCases.Reports.DailyReport;

/// <summary>
/// Reporte de ventas de una sucursal entre dos fechas (ambas incluidas): diario o mensual.
/// </summary>
public sealed record GetDailyReportQuery(
    Guid BusinessId,
    Guid BranchOfficeId,
    DateTime From,
    DateTime To
) : IRequest<DailyReportDto>;

public sealed class GetDailyReportHandler
    : IRequestHandler<GetDailyReportQuery, DailyReportDto>
{
    private readonly IReportRepository   _repo;
    private readonly ICurrentUserService _user;

    public GetDailyReportHandler(IReportRepository repo, ICurrentUserService user)
    { _repo = repo; _user = user; }

    public async Task<DailyReportDto> Handle(GetDailyReportQuery query, CancellationToken ct)
    {
        // The branch access check comes before the repository call, so the report is read only
        // after the current user has passed the check for this branch office.
        Common.BranchScope.EnsureAllowed(_user, query.BranchOfficeId);
        return await _repo.GetDailyReportAsync(query.BusinessId, query.BranchOfficeId, query.From, query.To, ct);
    }
}
