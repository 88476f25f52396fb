using MediatR;

namespace SisInventarios.Application.Common.Interfaces;

/// <summary>
/// Úsalo para disparar queries/commands DESDE cualquier código servidor — handlers (UI o
/// HTTP) — sin recibir MediatR.ISender directamente.
/// Solo REMITE (Send): mismo contrato que ISender (IMediator = ISender + IPublisher; solo
/// usamos Send). Sin eventos (Notification/Publish).
/// </summary>
public interface IScopedMediator
{
    Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default);
    Task Send(IRequest request, CancellationToken cancellationToken = default);
}
