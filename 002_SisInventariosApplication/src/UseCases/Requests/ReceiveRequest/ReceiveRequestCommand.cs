/*
 * Command marking a request as received by the given user, with no result value.
 */
namespace SisInventarios.Application.UseCases.Requests.ReceiveRequest;

using MediatR;

public sealed record ReceiveRequestCommand(Guid RequestId, Guid UserId) : IRequest<Unit>;
