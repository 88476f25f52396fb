/*
 * Updates a web page once its slug passes a uniqueness check within the business. It then audits
 * the update with the detail the repository returns.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebPages;

public sealed record UpdateWebPageCommand(Guid Id, Guid BusinessId, Guid UserId, WebPageInput Data)
    : IRequest<Unit>;

public sealed class UpdateWebPageHandler : IRequestHandler<UpdateWebPageCommand, Unit>
{
    private readonly IWebPageRepository _repo;
    private readonly IWebAuditService _audit;

    public UpdateWebPageHandler(IWebPageRepository repo, IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(UpdateWebPageCommand r, CancellationToken ct)
    {
        // The page's own id goes into the check alongside the business. A match throws
        // InvalidOperationException before any update or audit happens.
        var exists = await _repo.SlugExistsAsync(r.Data.Slug, r.BusinessId, r.Id, ct);
        if (exists)
            throw new InvalidOperationException($"Ya existe una página con el slug \"{r.Data.Slug}\".");

        // UpdateAsync's result becomes the audit detail. Delete and publish pass null here
        // instead.
        var detail = await _repo.UpdateAsync(r.Id, r.UserId, r.Data, ct);
        await _audit.LogAsync(
            r.BusinessId, r.UserId, "WebPage", r.Id,
            WebAuditActionType.Update, detail, ct);

        return Unit.Value;
    }
}
