/*
 * Counts a business's pending requests, limited to the branch offices the current user service
 * reports, as received and sent totals.
 */
namespace SisInventarios.Application.UseCases.Requests.GetPendingRequestCount;

using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

public sealed class GetPendingRequestCountHandler(IRequestRepository repo, ICurrentUserService currentUser)
    : IRequestHandler<GetPendingRequestCountQuery, PendingRequestCountDto>
{
    public async Task<PendingRequestCountDto> Handle(GetPendingRequestCountQuery q, CancellationToken ct)
    {
        var branchIds = currentUser.BranchOfficeIds;
        // The tuple is deconstructed by position, so the repository's first element must be the
        // received count and the second the sent count.
        var (received, sent) = await repo.GetPendingCountsAsync(q.BusinessId, branchIds, ct);
        return new PendingRequestCountDto(received, sent);
    }
}
