namespace SisInventarios.Application.DTOs.Reports;

/// <summary>
/// Línea de detalle de venta para el reporte diario.
/// </summary>
public record DailySaleLineDto(
    string CustomerName,
    int Quantity,
    string Description,
    string StatusName,
    string CategoryName,
    decimal UnitPrice,
    decimal Discount,
    decimal Total,
    string PaymentMethods,
    string BillNumber,
    decimal GrandTotal,
    string GuideNumber,
    string Phone,
    string? Observation = null,
    string? SellerName = null,
    DateTime SaleTime = default,
    bool IsCombo = false,
    Guid BillId = default
);

/// <summary>
/// Resumen de pagos para un método.
/// </summary>
public record PaymentSummaryDto(
    string PaymentMethodName,
    decimal Total
);

/// <summary>
/// Movimiento en la caja menor.
/// </summary>
public record SmallBoxMovementDto(
    DateTime Date,
    string TypeDescription,
    string Detail,
    decimal Amount
);

/// <summary>
/// Resumen agrupado por factura
/// </summary>
public record DailyBillSummaryDto(
    Guid BillId,
    string BillNumber,
    string CustomerName,
    decimal Total,
    string PaymentMethods
);
