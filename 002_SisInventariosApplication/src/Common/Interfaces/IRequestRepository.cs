/*
 * Storage contract for requests between branches. It covers listing a business's requests, pending
 * sale requests of a branch, pending counts and stock comparison, and lifecycle calls that take a
 * request id: assign origin, send, receive and cancel. CreateAsync builds a request for a
 * destination branch. When isSale is set it can carry customer data, total, advance, payments and
 * a bill number.
 */
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.Common.Interfaces;

public interface IRequestRepository
{
    Task<IReadOnlyList<RequestDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default);
    Task<IReadOnlyList<RequestDto>> GetPendingVentaRequestsAsync(Guid branchId, CancellationToken ct = default);
    /// <summary>
    /// Returns the received and sent counts as one tuple, computed over the given branch ids.
    /// </summary>
    Task<(int Received, int Sent)> GetPendingCountsAsync(Guid businessId, IReadOnlyList<Guid> branchIds, CancellationToken ct = default);
    /// <summary>
    /// Compares stock for one request against the chosen origin branch before an origin is assigned
    /// or sent.
    /// </summary>
    Task<IReadOnlyList<StockComparisonDto>> GetStockComparisonAsync(Guid requestId, Guid originBranchId, CancellationToken ct = default);
    Task CreateAsync(Guid destinationBranchId, Guid userId, bool isSale, string? name, string? phone, string? address, string? observation,
        decimal total, decimal advance, IReadOnlyList<RequestLineInput> lines, IReadOnlyList<SalePaymentInput>? payments, string? billNumber,
        CancellationToken ct = default);
    Task AssignOriginAsync(Guid requestId, Guid originBranchId, Guid managerId, string? observation, CancellationToken ct = default);
    Task SendAsync(Guid requestId, Guid userId, string? guide, string? observation, CancellationToken ct = default);
    Task ReceiveAsync(Guid requestId, Guid userId, CancellationToken ct = default);
    /// <summary>
    /// The refund flag is passed to the implementation with the cancel.
    /// </summary>
    Task CancelAsync(Guid requestId, Guid userId, bool refund, CancellationToken ct = default);
}
