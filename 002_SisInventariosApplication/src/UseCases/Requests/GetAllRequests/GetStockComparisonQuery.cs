/*
 * Pairs a query naming a request and an origin branch with a handler that forwards both ids to the
 * repository's stock comparison.
 */
namespace SisInventarios.Application.UseCases.Requests.GetAllRequests;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

public sealed record GetStockComparisonQuery(Guid RequestId, Guid OriginBranchId)
    : IRequest<IReadOnlyList<StockComparisonDto>>;

public sealed class GetStockComparisonHandler(IRequestRepository repo)
    : IRequestHandler<GetStockComparisonQuery, IReadOnlyList<StockComparisonDto>>
{
    /// <summary>
    /// The argument order matters: the request id goes first, then the origin branch id.
    /// </summary>
    public Task<IReadOnlyList<StockComparisonDto>> Handle(
        GetStockComparisonQuery q, CancellationToken ct
    ) => repo.GetStockComparisonAsync(q.RequestId, q.OriginBranchId, ct);
}
