using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebSeo.UpdateWebSeoSettings;

public sealed class UpdateWebSeoSettingsHandler : IRequestHandler<UpdateWebSeoSettingsCommand, Unit>
{
    private readonly IWebSeoSettingsRepository _repo;
    private readonly IWebAuditService _audit;

    public UpdateWebSeoSettingsHandler(
        IWebSeoSettingsRepository repo,
        IWebAuditService audit)
    {
        _repo = repo;
        _audit = audit;
    }

    public async Task<Unit> Handle(UpdateWebSeoSettingsCommand request, CancellationToken ct)
    {
        var auditJson = await _repo.UpdateAsync(request.BusinessId, request.UserId, request.Data, ct);

        await _audit.LogAsync(
            request.BusinessId,
            request.UserId,
            "WebSeoSettings",
            request.BusinessId,
            WebAuditActionType.Update,
            auditJson,
            ct);

        return Unit.Value;
    }
}
