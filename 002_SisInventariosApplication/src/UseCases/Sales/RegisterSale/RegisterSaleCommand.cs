/*
 * Immutable input for registering one sale: header text fields, a total, product lines, payments,
 * change and repair data.
 */
using MediatR;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Sales.RegisterSale;

/// <summary>
/// RegisterSaleHandler checks Lines, Total and Payments before any of these reach the repository,
/// and RequestId defaults to null.
/// </summary>
public sealed record RegisterSaleCommand(
    Guid BranchOfficeId,
    Guid UserId,
    string? CustomerName,
    string? Phone,
    string? BillNumber,
    string? GuideNumber,
    string? Observation,
    decimal Total,
    IReadOnlyList<SaleLineInput> Lines,
    IReadOnlyList<SalePaymentInput> Payments,
    SaleChangeInput Change,
    SaleRepairInput Repair,
    Guid? RequestId = null
) : IRequest<Unit>;
