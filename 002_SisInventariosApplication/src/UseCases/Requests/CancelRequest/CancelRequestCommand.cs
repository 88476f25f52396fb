/*
 * Carries the request and user for a cancellation; Refund defaults to false when omitted.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.CancelRequest;

public sealed record CancelRequestCommand(
    Guid RequestId,
    Guid UserId,
    bool Refund = false) : IRequest<Unit>;
