/*
 * MediatR pipeline step that runs every registered FluentValidation validator for a request before
 * passing it on to the next step.
 */
using FluentValidation;
using MediatR;

namespace SisInventarios.Application.Common;

/// <summary>Corre los validadores registrados de la request antes de su handler.</summary>
public sealed class ValidationBehavior<TRequest, TResponse>(IEnumerable<IValidator<TRequest>> validators)
    : IPipelineBehavior<TRequest, TResponse> where TRequest : notnull
{
    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken ct)
    {
        // Validators run in sequence. The first failure throws FluentValidation's
        // ValidationException, which skips the remaining validators and the handler.
        foreach (var validator in validators)
            await validator.ValidateAndThrowAsync(request, ct);
        // When no validators are registered, the request goes straight to the next step.
        return await next();
    }
}
