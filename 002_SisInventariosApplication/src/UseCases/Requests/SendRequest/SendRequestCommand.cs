/*
 * Command to send a request on behalf of a user, with an optional guide and observation.
 */
namespace SisInventarios.Application.UseCases.Requests.SendRequest;

using MediatR;

public sealed record SendRequestCommand(
    Guid RequestId, Guid UserId, string? Guide, string? Observation
) : IRequest<Unit>;
