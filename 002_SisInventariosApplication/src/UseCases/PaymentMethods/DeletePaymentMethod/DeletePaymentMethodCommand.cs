/*
 * Handles a delete request for a payment method by passing only its id to the repository's
 * DeleteAsync and returning Unit. The handler makes no existence check, so an unknown id is left
 * to the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.PaymentMethods.DeletePaymentMethod;

public sealed record DeletePaymentMethodCommand(Guid Id) : IRequest<Unit>;

public sealed class DeletePaymentMethodHandler : IRequestHandler<DeletePaymentMethodCommand, Unit>
{
    private readonly IPaymentMethodRepository _repo;

    public DeletePaymentMethodHandler(IPaymentMethodRepository repo) => _repo = repo;

    public async Task<Unit> Handle(DeletePaymentMethodCommand request, CancellationToken ct)
    {
        await _repo.DeleteAsync(request.Id, ct);
        return Unit.Value;
    }
}
