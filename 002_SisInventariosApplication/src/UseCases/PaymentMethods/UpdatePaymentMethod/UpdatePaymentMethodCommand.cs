/*
 * Updates a payment method, including its cash flag, quota flag and quota list. It first checks
 * that no other payment method in the same business already uses the requested name; the write
 * itself is done entirely by the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.PaymentMethods.UpdatePaymentMethod;

public sealed record UpdatePaymentMethodCommand(
    Guid Id,
    Guid BusinessId,
    string Name,
    string? Description,
    bool HasQuotas,
    bool IsEfectivo,
    IReadOnlyList<PaymentQuotaInput> Quotas) : IRequest<Unit>;

public sealed class UpdatePaymentMethodHandler : IRequestHandler<UpdatePaymentMethodCommand, Unit>
{
    private readonly IPaymentMethodRepository _repo;

    public UpdatePaymentMethodHandler(IPaymentMethodRepository repo) => _repo = repo;

    public async Task<Unit> Handle(UpdatePaymentMethodCommand request, CancellationToken ct)
    {
        // The method's own id is passed along with name and business, so the record being edited
        // is not counted as its own duplicate. A clash throws before UpdateAsync runs.
        if (await _repo.NameExistsAsync(request.Name, request.BusinessId, request.Id, ct))
            throw new InvalidOperationException($"Ya existe una forma de pago con el nombre \"{request.Name}\".");

        await _repo.UpdateAsync(
            request.Id, request.Name, request.Description,
            request.HasQuotas, request.IsEfectivo, request.Quotas, ct);

        return Unit.Value;
    }
}
