/*
 * Declares spreadsheet export of the daily and inventory reports as byte arrays; only the daily
 * report takes a business name and optional logo.
 */
using SisInventarios.Application.DTOs.Reports;

namespace SisInventarios.Application.Common.Interfaces;

public interface IExcelExportService
{
    Task<byte[]> GenerateDailyReportAsync(DailyReportDto report, string businessName, byte[]? businessLogo = null, CancellationToken ct = default);
    Task<byte[]> GenerateInventoryReportAsync(InventoryReportDto report, CancellationToken ct = default);
}
