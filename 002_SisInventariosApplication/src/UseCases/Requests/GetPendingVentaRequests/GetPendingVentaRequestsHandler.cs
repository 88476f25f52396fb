/*
 * Lists pending venta requests for one branch by forwarding the query's branch id to the request
 * repository.
 */
namespace SisInventarios.Application.UseCases.Requests.GetPendingVentaRequests;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

public sealed class GetPendingVentaRequestsHandler(IRequestRepository repo)
    : IRequestHandler<GetPendingVentaRequestsQuery, IReadOnlyList<RequestDto>>
{
    /// <summary>
    /// Unlike GetAllRequests, this lookup is keyed by a branch id rather than a business id.
    /// </summary>
    public async Task<IReadOnlyList<RequestDto>> Handle(GetPendingVentaRequestsQuery query, CancellationToken ct) =>
        await repo.GetPendingVentaRequestsAsync(query.BranchId, ct);
}
