/*
 * Handles SendRequestCommand by forwarding all four fields to the repository's send operation,
 * then returning Unit.
 */
namespace SisInventarios.Application.UseCases.Requests.SendRequest;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class SendRequestHandler(IRequestRepository repo) : IRequestHandler<SendRequestCommand, Unit>
{
    public async Task<Unit> Handle(SendRequestCommand cmd, CancellationToken ct)
    {
        // Guide and Observation may be null, and they are passed through unchanged.
        await repo.SendAsync(cmd.RequestId, cmd.UserId, cmd.Guide, cmd.Observation, ct);
        return Unit.Value;
    }
}
