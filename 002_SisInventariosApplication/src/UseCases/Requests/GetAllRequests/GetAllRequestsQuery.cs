/*
 * Query message that carries only the business whose requests MediatR should list.
 */
namespace SisInventarios.Application.UseCases.Requests.GetAllRequests;

using MediatR;
using SisInventarios.Application.DTOs;

public sealed record GetAllRequestsQuery(Guid BusinessId) : IRequest<IReadOnlyList<RequestDto>>;
