/*
 * Removes a product media record and then its stored files, as a MediatR command that returns no
 * value.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebProducts.DeleteProductMedia;

public sealed record DeleteProductMediaCommand(Guid MediaId) : IRequest<Unit>;

public sealed class DeleteProductMediaHandler : IRequestHandler<DeleteProductMediaCommand, Unit>
{
    private readonly IWebProductRepository  _repo;
    private readonly IMediaStorageService   _storage;

    public DeleteProductMediaHandler(IWebProductRepository repo, IMediaStorageService storage)
    { _repo = repo; _storage = storage; }

    public async Task<Unit> Handle(DeleteProductMediaCommand request, CancellationToken ct)
    {
        var path = await _repo.DeleteMediaAsync(request.MediaId, ct);
        // A null or empty path from the record delete skips storage cleanup; the returned path is
        // passed on as a prefix, not as a single file name.
        if (!string.IsNullOrEmpty(path))
            await _storage.DeleteByPrefixAsync(path, ct);
        return Unit.Value;
    }
}
