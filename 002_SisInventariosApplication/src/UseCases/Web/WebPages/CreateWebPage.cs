/*
 * Creates a web page for a business after checking that its slug is unused in that business. It
 * then records a Create audit entry under the user id carried in the command.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record CreateWebPageCommand(Guid BusinessId, Guid UserId, WebPageInput Data)
    : IRequest<Guid>;

public sealed class CreateWebPageHandler : IRequestHandler<CreateWebPageCommand, Guid>
{
    private readonly IWebPageRepository _repo;
    private readonly IWebAuditService _audit;

    public CreateWebPageHandler(IWebPageRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Guid> Handle(CreateWebPageCommand r, CancellationToken ct)
    {
        // Null excludes no page, since the new one has no id yet. A taken slug throws before
        // anything is written or logged.
        if (await _repo.SlugExistsAsync(r.Data.Slug, r.BusinessId, null, ct))
            throw new InvalidOperationException($"Ya existe una página con el slug \"{r.Data.Slug}\".");

        // The returned id is both the handler's result and the record id in the audit entry.
        var id = await _repo.CreateAsync(r.BusinessId, r.UserId, r.Data, ct);
        await _audit.LogAsync(
            r.BusinessId, r.UserId, "WebPage", id,
            WebAuditActionType.Create, null, ct);
        return id;
    }
}
