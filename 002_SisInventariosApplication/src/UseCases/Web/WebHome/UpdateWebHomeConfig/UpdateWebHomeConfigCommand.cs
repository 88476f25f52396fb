/*
 * Saves a business's web home configuration and then records an Update audit entry with the detail
 * the repository returned. The business id serves as both owner and audited entity id, since the
 * configuration is looked up by business alone.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebHome.UpdateWebHomeConfig;

public sealed record UpdateWebHomeConfigCommand(
    Guid BusinessId,
    Guid UserId,
    WebHomeConfigInput Data) : IRequest<Unit>;

public sealed class UpdateWebHomeConfigHandler : IRequestHandler<UpdateWebHomeConfigCommand, Unit>
{
    private readonly SisInventarios.Application.Common.Interfaces.IWebHomeRepository _repo;
    private readonly SisInventarios.Application.Common.Interfaces.IWebAuditService _audit;

    public UpdateWebHomeConfigHandler(
        SisInventarios.Application.Common.Interfaces.IWebHomeRepository repo,
        SisInventarios.Application.Common.Interfaces.IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Unit> Handle(UpdateWebHomeConfigCommand request, CancellationToken ct)
    {
        // Logging comes after the update, so a failed save writes no audit entry.
        var detail = await _repo.UpdateAsync(request.BusinessId, request.UserId, request.Data, ct);
        await _audit.LogAsync(
            request.BusinessId, request.UserId, "WebHomeConfig", request.BusinessId,
            SisInventarios.Application.Common.Interfaces.WebAuditActionType.Update, detail, ct);
        return Unit.Value;
    }
}
