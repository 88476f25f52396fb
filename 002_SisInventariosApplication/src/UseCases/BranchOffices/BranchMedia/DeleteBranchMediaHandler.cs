/*
 * Removes a media record through the branch repository, then deletes stored files under the path base
 * that the repository returns. The record goes first, so a storage failure can leave files with no
 * record.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed class DeleteBranchMediaHandler : IRequestHandler<DeleteBranchMediaCommand, Unit>
{
    private readonly IBranchOfficeRepository _repo;
    private readonly IMediaStorageService    _storage;

    public DeleteBranchMediaHandler(IBranchOfficeRepository repo, IMediaStorageService storage)
    {
        _repo    = repo;
        _storage = storage;
    }

    public async Task<Unit> Handle(DeleteBranchMediaCommand request, CancellationToken ct)
    {
        var pathBase = await _repo.DeleteMediaAsync(request.MediaId, ct);
        // Storage is called only when the repository returned a non-empty path base.
        if (!string.IsNullOrEmpty(pathBase))
            await _storage.DeleteByPrefixAsync(pathBase, ct);

        return Unit.Value;
    }
}
