/*
 * Storage contract for sales. It returns product lists to sell from (a branch's available
 * products, all of a branch's products, or products consolidated across a business) and a branch's
 * sales of the day. It also registers and cancels sales.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface ISaleRepository
{
    Task<IReadOnlyList<AvailableProductDto>> GetAvailableProductsAsync(Guid branchOfficeId, CancellationToken ct = default);
    Task<IReadOnlyList<AvailableProductDto>> GetAllBranchProductsAsync(Guid branchOfficeId, CancellationToken ct = default);
    Task<IReadOnlyList<AvailableProductDto>> GetConsolidatedProductsAsync(Guid businessId, CancellationToken ct = default);
    /// <summary>
    /// May return null, so callers must handle the case where no repair product id is found.
    /// </summary>
    Task<Guid?> GetRepairProductIdAsync(CancellationToken ct = default);
    Task<IReadOnlyList<TodaySaleDto>> GetTodaySalesAsync(Guid branchOfficeId, CancellationToken ct = default);
    /// <summary>
    /// A sale is registered with its lines, payments, change and repair data, and an optional
    /// requestId that ties it to a request.
    /// </summary>
    Task RegisterSaleAsync(Guid branchOfficeId, Guid userId, string? customerName, string? phone, string? billNumber, string? guideNumber,
        string? observation, decimal total, IReadOnlyList<SaleLineInput> lines, IReadOnlyList<SalePaymentInput> payments,
        SaleChangeInput change, SaleRepairInput repair, Guid? requestId, CancellationToken ct = default);
    Task CancelSaleAsync(Guid billId, Guid userId, CancellationToken ct = default);
}
