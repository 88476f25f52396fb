/*
 * Answers a GetAssignedUserIdsQuery by passing its branch office id and the cancellation token
 * straight to the branch office repository.
 */
using MediatR;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.GetAssignedUserIds;

public sealed class GetAssignedUserIdsHandler(IBranchOfficeRepository repo)
    : IRequestHandler<GetAssignedUserIdsQuery, IReadOnlyList<Guid>>
{
    /// <summary>
    /// Awaits the repository call and returns its list unchanged.
    /// </summary>
    public async Task<IReadOnlyList<Guid>> Handle(GetAssignedUserIdsQuery request, CancellationToken cancellationToken) =>
        await repo.GetAssignedUserIdsAsync(request.BranchOfficeId, cancellationToken);
}
