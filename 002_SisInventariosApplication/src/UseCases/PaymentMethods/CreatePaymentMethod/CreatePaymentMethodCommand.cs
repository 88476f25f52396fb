/*
 * Creates a payment method for a business after refusing a duplicate name. The handler asks the
 * repository whether the name already exists for that business and throws if it does. Otherwise it
 * hands every field, including the quota inputs, to CreateAsync in one call.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.PaymentMethods.CreatePaymentMethod;

public sealed record CreatePaymentMethodCommand(
    Guid BusinessId,
    string Name,
    string? Description,
    bool HasQuotas,
    bool IsEfectivo,
    IReadOnlyList<PaymentQuotaInput> Quotas) : IRequest<Unit>;

public sealed class CreatePaymentMethodHandler : IRequestHandler<CreatePaymentMethodCommand, Unit>
{
    private readonly IPaymentMethodRepository _repo;

    public CreatePaymentMethodHandler(IPaymentMethodRepository repo) => _repo = repo;

    public async Task<Unit> Handle(CreatePaymentMethodCommand request, CancellationToken ct)
    {
        // The name is checked together with BusinessId; the check and the create are separate
        // repository calls.
        if (await _repo.NameExistsAsync(request.Name, request.BusinessId, ct: ct))
            throw new InvalidOperationException($"Ya existe una forma de pago con el nombre \"{request.Name}\".");

        // This handler makes no SaveChangesAsync call of its own after CreateAsync.
        await _repo.CreateAsync(
            request.BusinessId, request.Name, request.Description,
            request.HasQuotas, request.IsEfectivo, request.Quotas, ct);

        return Unit.Value;
    }
}
