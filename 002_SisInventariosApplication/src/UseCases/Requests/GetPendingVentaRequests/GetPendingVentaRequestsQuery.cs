/*
 * Query message naming the branch whose pending venta requests are listed.
 */
namespace SisInventarios.Application.UseCases.Requests.GetPendingVentaRequests;

using MediatR;
using SisInventarios.Application.DTOs;

public sealed record GetPendingVentaRequestsQuery(Guid BranchId)
    : IRequest<IReadOnlyList<RequestDto>>;
