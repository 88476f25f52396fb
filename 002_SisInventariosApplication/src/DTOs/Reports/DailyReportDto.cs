namespace SisInventarios.Application.DTOs.Reports;

/// <summary>
/// Reporte de ventas de una sucursal para un rango de fechas (diario o mensual).
/// </summary>
public record DailyReportDto(
    string BranchName,
    DateTime From,
    DateTime To,
    IReadOnlyList<DailySaleLineDto> Sales,
    IReadOnlyList<PaymentSummaryDto> Payments,
    IReadOnlyList<SmallBoxMovementDto> SmallBoxMovements,
    IReadOnlyList<DailyBillSummaryDto> Bills,
    IReadOnlyList<ObservationDto> Observations,
    IReadOnlyList<CategorySalesDto> SalesByCategory,
    decimal TotalSales);
