/*
 * Builds two read-only reports. The inventory report is a single filtered query over branch
 * inventory rows, with the quantity total summed in memory. The daily report runs several queries
 * in turn over one branch and a half-open day range. It reads bills with their payments and lines,
 * then seller names, petty cash movements, changes and repairs. It then assembles the sale lines,
 * payment totals, bill summaries, observations and category totals in memory from the loaded
 * bills.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Reports;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>
/// Every query is AsNoTracking, so the repository only reads.
/// </summary>
public sealed class ReportRepository : IReportRepository
{
    private readonly AppDbContext _context;
    public ReportRepository(AppDbContext context) { _context = context; }

    // Existencias (stock mayor a 0) de productos activos por sucursal y estado; allowedBranchIds null = todas las sucursales.
    public async Task<InventoryReportDto> GetInventoryReportAsync(Guid businessId, Guid? branchOfficeId, Guid? categoryId, Guid? productStatusId,
        IReadOnlyCollection<Guid>? allowedBranchIds, CancellationToken ct = default)
    {
        // Copied to a list so the query can translate Contains into an IN clause. A null
        // collection keeps every branch, and an empty one matches none.
        var allowed = allowedBranchIds?.ToList();
        // Only rows with a positive amount and an active product are included. Each null filter
        // argument disables its own condition. Rows are ordered by branch name, then product name.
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
        // The report total is the sum of the line quantities already loaded, so it matches the
        // lines exactly.
        return new InventoryReportDto(lines, lines.Sum(l => l.Quantity));
    }

    // Ventas de la sucursal entre from y to (días completos): líneas, pagos por forma de pago, movimientos de caja menor,
    // facturas, cambios y reparaciones como observaciones, y ventas por categoría.
    public async Task<DailyReportDto> GetDailyReportAsync(Guid businessId, Guid branchOfficeId, DateTime from, DateTime to, CancellationToken ct = default)
    {
        // Whole days are covered: start is the midnight of from and end is the midnight after to,
        // used as an exclusive bound. Example: from and to on the same day at 15:30 covers that
        // day from 00:00 up to the next midnight.
        DateTime start = from.Date, end = to.Date.AddDays(1);
        // The branch must belong to the business for its name to be found. Otherwise the name is
        // empty.
        var branchName = await _context.BranchOffices.AsNoTracking()
            .Where(b => b.IdBranchOffice == branchOfficeId && b.IdBussines == businessId)
            .Select(b => b.Name).FirstOrDefaultAsync(ct) ?? string.Empty;

        // Each bill carries every payment detail from all its payment records, ordered by method
        // name, and its detail lines. These are loaded in one projected query.
        var bills = await _context.EncBills.AsNoTracking()
            .Where(b => b.IdBranchOffice == branchOfficeId && b.CreateDate >= start && b.CreateDate < end)
            .OrderBy(b => b.CreateDate)
            .Select(b => new
            {
                b.IdEncBill, b.NoBill, b.Name, b.Phone, b.Gia, b.Observatiion, b.Total, b.CreateDate, b.IdUser,
                Payments = b.EncPaymentBills.SelectMany(p => p.DetailPaymentBills)
                    .Select(d => new { Method = d.IdTypePaymentNavigation.Name ?? string.Empty, Money = d.Money ?? 0 }).OrderBy(p => p.Method).ToList(),
                Lines = b.DetailBills.Select(d => new
                {
                    Quantity = d.Amount ?? 0, d.IdProductStatusPriceNavigation.IdProductNavigation.Name,
                    Status = d.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name,
                    Category = d.IdProductStatusPriceNavigation.IdProductNavigation.IdCategoryNavigation.Name,
                    Price = d.PriceUnit ?? 0, Discount = d.Discount ?? 0, SubTotal = d.SubTotal ?? 0, IsCombo = d.IdCombo != null
                }).ToList()
            })
            .ToListAsync(ct);

        // Seller names are resolved in one extra query. GetValueOrDefault yields null for a user
        // who is not found.
        var userIds = bills.Select(b => b.IdUser).Distinct().ToList();
        var sellers = (await _context.Users.AsNoTracking().Where(u => userIds.Contains(u.Id)).ToListAsync(ct))
            .ToDictionary(u => u.Id, u => u.FullName);

        // Produces one sale line per bill detail line. Bill-level fields, such as client, number,
        // total and the distinct payment methods joined by commas, repeat on each line of the same
        // bill.
        var sales = bills.SelectMany(b => b.Lines.Select(l => new DailySaleLineDto(
            b.Name ?? string.Empty, l.Quantity, l.Name ?? string.Empty, l.Status ?? string.Empty, l.Category, l.Price, l.Discount, l.SubTotal,
            string.Join(", ", b.Payments.Select(p => p.Method).Distinct()), b.NoBill ?? string.Empty, b.Total ?? 0, b.Gia ?? string.Empty,
            b.Phone ?? string.Empty, b.Observatiion, sellers.GetValueOrDefault(b.IdUser), b.CreateDate ?? default, l.IsCombo, b.IdEncBill))).ToList();

        // Petty cash movements are matched through the box's branch, using the same half-open
        // range.
        var smallBox = await _context.HisotrySmallBoxes.AsNoTracking()
            .Where(h => h.IdSmallBoxNavigation.IdBranchOffice == branchOfficeId && h.CreateDate >= start && h.CreateDate < end)
            .OrderBy(h => h.CreateDate)
            .Select(h => new SmallBoxMovementDto(h.CreateDate ?? default, h.IdTypeSmallBoxNavigation.Description ?? string.Empty,
                h.Detail ?? string.Empty, h.Amount ?? 0))
            .ToListAsync(ct);

        // A change is described as the old product name, an arrow, and the new product name.
        var changes = await _context.Changes.AsNoTracking()
            .Where(c => c.IdBranchOffice == branchOfficeId && c.CreateDate >= start && c.CreateDate < end)
            .Select(c => new ObservationDto("Cambio",
                c.IdProductStatusPriceLastNavigation.IdProductNavigation.Name + " → " + c.IdProductStatusPriceNewNavigation.IdProductNavigation.Name,
                c.Amount ?? 0, c.CreateDate ?? default, c.IdEncBill))
            .ToListAsync(ct);
        var repairs = await _context.Repairs.AsNoTracking()
            .Where(r => r.IdBranchOffice == branchOfficeId && r.CreateDate >= start && r.CreateDate < end)
            .Select(r => new ObservationDto("Reparación", r.Detail ?? string.Empty, r.Amount ?? 0, r.CreateDate ?? default, r.IdEncBill))
            .ToListAsync(ct);

        // The header shows to.Date, the last included day, rather than the exclusive end. Payments
        // are totalled per method across all bills. Changes and repairs are merged by date, and
        // sales are grouped by category name. The final grand total sums bill totals, with null
        // counted as 0, and not line subtotals.
        return new DailyReportDto(branchName, start, to.Date, sales,
            bills.SelectMany(b => b.Payments).GroupBy(p => p.Method).Select(g => new PaymentSummaryDto(g.Key, g.Sum(p => p.Money))).ToList(),
            smallBox,
            bills.Select(b => new DailyBillSummaryDto(b.IdEncBill, b.NoBill ?? string.Empty, b.Name ?? string.Empty, b.Total ?? 0,
                string.Join(", ", b.Payments.Select(p => p.Method).Distinct()))).ToList(),
            changes.Concat(repairs).OrderBy(o => o.Date).ToList(),
            sales.GroupBy(s => s.CategoryName).Select(g => new CategorySalesDto(g.Key, g.Sum(s => s.Quantity), g.Sum(s => s.Total))).ToList(),
            bills.Sum(b => b.Total ?? 0));
    }
}
