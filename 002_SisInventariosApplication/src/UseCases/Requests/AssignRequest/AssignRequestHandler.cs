/*
 * Handles AssignRequestCommand by passing each of its fields to the repository's
 * AssignOriginAsync, awaiting it and returning Unit. The handler itself does no validation.
 */
using SisInventarios.Application.Common.Interfaces;
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.AssignRequest;

public sealed class AssignRequestHandler : IRequestHandler<AssignRequestCommand, Unit>
{
    private readonly IRequestRepository _repo;
    public AssignRequestHandler(IRequestRepository repo) => _repo = repo;

    public async Task<Unit> Handle(AssignRequestCommand cmd, CancellationToken ct)
    {
        await _repo.AssignOriginAsync(cmd.RequestId, cmd.OriginBranchId, cmd.ManagerId, cmd.Observation, ct);
        return Unit.Value;
    }
}
