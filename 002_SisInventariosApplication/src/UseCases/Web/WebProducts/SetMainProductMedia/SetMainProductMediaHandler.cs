/*
 * Handles the set-main-media command by forwarding the media ID to the repository's
 * SetMainMediaAsync and returning Unit; no product or business ID is involved here.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.SetMainProductMedia;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

public sealed class SetMainProductMediaHandler : IRequestHandler<SetMainProductMediaCommand, Unit>
{
    private readonly IWebProductRepository _repo;

    public SetMainProductMediaHandler(IWebProductRepository repo) => _repo = repo;

    public async Task<Unit> Handle(SetMainProductMediaCommand request, CancellationToken ct)
    {
        await _repo.SetMainMediaAsync(request.MediaId, ct);
        return Unit.Value;
    }
}
