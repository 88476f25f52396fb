/*
 * Handles CancelRequestCommand by passing the request id, user id and refund flag to the
 * repository's CancelAsync, awaiting it and returning Unit. No checks happen here.
 */
using SisInventarios.Application.Common.Interfaces;
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.CancelRequest;

public sealed class CancelRequestHandler : IRequestHandler<CancelRequestCommand, Unit>
{
    private readonly IRequestRepository _repo;
    public CancelRequestHandler(IRequestRepository repo) => _repo = repo;

    public async Task<Unit> Handle(CancelRequestCommand cmd, CancellationToken ct)
    {
        await _repo.CancelAsync(cmd.RequestId, cmd.UserId, cmd.Refund, ct);
        return Unit.Value;
    }
}
