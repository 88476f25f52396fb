/*
 * Answers a GetAllRequestsQuery by passing its business id to the request repository's lookup of
 * active requests.
 */
namespace SisInventarios.Application.UseCases.Requests.GetAllRequests;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

public sealed class GetAllRequestsHandler(IRequestRepository repo)
    : IRequestHandler<GetAllRequestsQuery, IReadOnlyList<RequestDto>>
{
    /// <summary>
    /// Returns the repository task without awaiting it and without any mapping.
    /// </summary>
    public Task<IReadOnlyList<RequestDto>> Handle(GetAllRequestsQuery q, CancellationToken ct)
        => repo.GetAllActiveAsync(q.BusinessId, ct);
}
