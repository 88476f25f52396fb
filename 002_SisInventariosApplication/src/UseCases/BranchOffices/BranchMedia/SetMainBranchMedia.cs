/*
 * Defines a MediatR command naming one media record, with a handler that asks the repository to
 * make that record the main media and returns Unit.
 */
using MediatR;
using SisInventarios.Domain.Interfaces.Repositories;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed record SetMainBranchMediaCommand(Guid MediaId) : IRequest<Unit>;

public sealed class SetMainBranchMediaHandler(IBranchOfficeRepository repo)
    : IRequestHandler<SetMainBranchMediaCommand, Unit>
{
    public async Task<Unit> Handle(SetMainBranchMediaCommand request, CancellationToken ct)
    {
        await repo.SetMainMediaAsync(request.MediaId, ct);
        return Unit.Value;
    }
}
