/*
 * Sends MediatR requests, each inside its own dependency-injection scope. Every Send call creates
 * an async scope, resolves IMediator from it, awaits the handler and then disposes the scope, so
 * scoped services the handler uses live for exactly that one request.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Infrastructure.Services;

public sealed class ScopedMediator : IScopedMediator
{
    private readonly IServiceScopeFactory _factory;

    public ScopedMediator(IServiceScopeFactory factory)
    {
        _factory = factory;
    }

    public async Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
    {
        // The await inside the using matters: the scope and its scoped services are disposed only
        // after the handler's task has finished.
        await using var scope = _factory.CreateAsyncScope();
        var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
        return await mediator.Send(request, cancellationToken);
    }

    public async Task Send(IRequest request, CancellationToken cancellationToken = default)
    {
        await using var scope = _factory.CreateAsyncScope();
        var mediator = scope.ServiceProvider.GetRequiredService<IMediator>();
        await mediator.Send(request, cancellationToken);
    }
}
