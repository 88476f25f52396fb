/*
 * Carries the request, origin branch, manager and optional observation used to assign a request.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.Requests.AssignRequest;

public sealed record AssignRequestCommand(
    Guid RequestId,
    Guid OriginBranchId,
    Guid ManagerId,
    string? Observation) : IRequest<Unit>;
