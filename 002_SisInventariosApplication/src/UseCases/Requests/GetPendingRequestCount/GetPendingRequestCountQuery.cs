/*
 * Query message for the pending received and sent request counts of one business.
 */
namespace SisInventarios.Application.UseCases.Requests.GetPendingRequestCount;

using MediatR;
using SisInventarios.Application.DTOs;

public sealed record GetPendingRequestCountQuery(Guid BusinessId) : IRequest<PendingRequestCountDto>;
