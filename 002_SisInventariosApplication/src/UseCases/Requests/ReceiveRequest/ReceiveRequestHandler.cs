/*
 * Handles ReceiveRequestCommand by passing the request id and user id to the repository's receive
 * operation.
 */
namespace SisInventarios.Application.UseCases.Requests.ReceiveRequest;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class ReceiveRequestHandler(IRequestRepository repo) : IRequestHandler<ReceiveRequestCommand, Unit>
{
    public async Task<Unit> Handle(ReceiveRequestCommand cmd, CancellationToken ct)
    {
        await repo.ReceiveAsync(cmd.RequestId, cmd.UserId, ct);
        // Unit.Value only signals completion; exceptions from the repository call propagate to the
        // caller.
        return Unit.Value;
    }
}
