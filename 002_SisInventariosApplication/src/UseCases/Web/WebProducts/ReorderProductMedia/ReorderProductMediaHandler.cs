/*
 * Handles the media reorder command by passing the product ID and the ordered ID list straight to
 * the repository's ReorderMediaAsync, then returns Unit once that call completes.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.ReorderProductMedia;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class ReorderProductMediaHandler : IRequestHandler<ReorderProductMediaCommand, Unit>
{
    private readonly IWebProductRepository _repo;

    public ReorderProductMediaHandler(IWebProductRepository repo) => _repo = repo;

    public async Task<Unit> Handle(ReorderProductMediaCommand request, CancellationToken ct)
    {
        await _repo.ReorderMediaAsync(request.WebProductId, request.OrderedIds, ct);
        return Unit.Value;
    }
}
