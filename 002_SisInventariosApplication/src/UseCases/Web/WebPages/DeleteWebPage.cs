/*
 * Deletes a web page by its id through the repository, then records a Delete audit entry for the
 * given business and user.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record DeleteWebPageCommand(Guid Id, Guid BusinessId, Guid UserId)
    : IRequest<Unit>;

public sealed class DeleteWebPageHandler : IRequestHandler<DeleteWebPageCommand, Unit>
{
    private readonly IWebPageRepository _repo;
    private readonly IWebAuditService _audit;

    public DeleteWebPageHandler(IWebPageRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(DeleteWebPageCommand r, CancellationToken ct)
    {
        // BusinessId does not scope this delete; it is only written to the audit entry. A failing
        // delete throws before anything is logged.
        await _repo.DeleteAsync(r.Id, ct);
        await _audit.LogAsync(
            r.BusinessId, r.UserId, "WebPage", r.Id,
            WebAuditActionType.Delete, null, ct);
        return Unit.Value;
    }
}
