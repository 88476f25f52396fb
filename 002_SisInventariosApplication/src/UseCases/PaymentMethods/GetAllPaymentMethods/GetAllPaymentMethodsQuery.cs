/*
 * Returns the active payment methods of one business by forwarding the business id to the
 * repository. The handler adds no filtering or mapping and does not await, so the repository's
 * task and list come back directly.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.PaymentMethods.GetAllPaymentMethods;

public sealed record GetAllPaymentMethodsQuery(Guid BusinessId) : IRequest<IReadOnlyList<PaymentMethodDto>>;

public sealed class GetAllPaymentMethodsHandler : IRequestHandler<GetAllPaymentMethodsQuery, IReadOnlyList<PaymentMethodDto>>
{
    private readonly IPaymentMethodRepository _repo;

    public GetAllPaymentMethodsHandler(IPaymentMethodRepository repo) => _repo = repo;

    public Task<IReadOnlyList<PaymentMethodDto>> Handle(GetAllPaymentMethodsQuery request, CancellationToken ct)
        => _repo.GetAllActiveAsync(request.BusinessId, ct);
}
