/*
 * Defines a MediatR command holding a branch office id and an ordered list of media ids, and a
 * handler that passes both unchanged to the repository.
 */
using MediatR;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed record ReorderBranchMediaCommand(
    Guid BranchOfficeId,
    IReadOnlyList<Guid> OrderedIds) : IRequest<Unit>;

public sealed class ReorderBranchMediaHandler(IBranchOfficeRepository repo)
    : IRequestHandler<ReorderBranchMediaCommand, Unit>
{
    public async Task<Unit> Handle(ReorderBranchMediaCommand request, CancellationToken ct)
    {
        // How the ids become sort positions, and how missing or duplicate ids are treated, is
        // decided by the repository.
        await repo.ReorderMediaAsync(request.BranchOfficeId, request.OrderedIds, ct);
        return Unit.Value;
    }
}
