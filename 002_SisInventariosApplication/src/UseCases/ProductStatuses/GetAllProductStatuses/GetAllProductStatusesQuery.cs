/*
 * Returns the active product statuses of one business by forwarding the business id to the
 * repository. Its task is returned directly, with no mapping, sorting or filtering in the handler.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Application.UseCases.ProductStatuses.GetAllProductStatuses;

public sealed record GetAllProductStatusesQuery(Guid BusinessId) : IRequest<IReadOnlyList<ProductStatusDto>>;

public sealed class GetAllProductStatusesHandler(IProductStatusRepository repo)
    : IRequestHandler<GetAllProductStatusesQuery, IReadOnlyList<ProductStatusDto>>
{
    public Task<IReadOnlyList<ProductStatusDto>> Handle(GetAllProductStatusesQuery request, CancellationToken ct)
        => repo.GetAllActiveAsync(request.BusinessId, ct);
}
