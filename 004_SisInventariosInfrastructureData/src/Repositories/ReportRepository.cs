using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Reports;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class ReportRepository : IReportRepository
{
    private readonly AppDbContext _context;
    public ReportRepository(AppDbContext context) { _context = context; }

    // Existencias (stock mayor a 0) de productos activos por sucursal y estado; allowedBranchIds null = todas las sucursales.
    public async Task<InventoryReportDto> GetInventoryReportAsync(Guid businessId, Guid? branchOfficeId, Guid? categoryId, Guid? productStatusId,
        IReadOnlyCollection<Guid>? allowedBranchIds, CancellationToken ct = default)
    {
        var allowed = allowedBranchIds?.ToList();
        var lines = await _context.BranchOfficeInventories.AsNoTracking()
            .Where(i => i.IdBranchOfficeNavigation.IdBussines == businessId && i.Amount > 0 && i.IdProductNavigation.State == true
                     && (branchOfficeId == null || i.IdBranchOffice == branchOfficeId)
                     && (categoryId == null || i.IdProductNavigation.IdCategory == categoryId)
                     && (productStatusId == null || i.IdProductStatusPriceNavigation.IdProductStatus == productStatusId)
                     && (allowed == null || allowed.Contains(i.IdBranchOffice)))
            .OrderBy(i => i.IdBranchOfficeNavigation.Name).ThenBy(i => i.IdProductNavigation.Name)
            .Select(i => new InventoryReportLineDto(
                i.IdBranchOfficeNavigation.Name ?? string.Empty, i.IdProductNavigation.Code ?? string.Empty,
                i.IdProductNavigation.Name ?? string.Empty, i.IdProductNavigation.Description ?? string.Empty,
                i.IdProductStatusPriceNavigation.Price ?? 0, i.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name ?? string.Empty,
                i.IdProductNavigation.IdCategoryNavigation.Name ?? string.Empty, i.Amount ?? 0))
            .ToListAsync(ct);
        return new InventoryReportDto(lines, lines.Sum(l => l.Quantity));
    }
}
