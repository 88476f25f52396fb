/*
 * Returns the product-by-status price options of a business from the combo repository, for
 * building combo items.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.Combos.GetProductOptions;

public sealed record GetProductOptionsQuery(Guid BusinessId) : IRequest<IReadOnlyList<ProductStatusPriceOptionDto>>;

public sealed class GetProductOptionsHandler(IComboRepository repo)
    : IRequestHandler<GetProductOptionsQuery, IReadOnlyList<ProductStatusPriceOptionDto>>
{
    public Task<IReadOnlyList<ProductStatusPriceOptionDto>> Handle(GetProductOptionsQuery request, CancellationToken ct)
        => repo.GetProductOptionsAsync(request.BusinessId, ct);
}
