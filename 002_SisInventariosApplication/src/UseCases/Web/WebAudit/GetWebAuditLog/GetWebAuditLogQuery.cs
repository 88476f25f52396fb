/*
 * Returns recent web audit entries for one business through the audit service. Only the business
 * id and the token are passed, the token by name, so the service's other optional parameters keep
 * their defaults.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebAudit.GetWebAuditLog;

public sealed record GetWebAuditLogQuery(Guid BusinessId) : IRequest<IReadOnlyList<WebAuditLogDto>>;

public sealed class GetWebAuditLogHandler : IRequestHandler<GetWebAuditLogQuery, IReadOnlyList<WebAuditLogDto>>
{
    private readonly IWebAuditService _audit;
    public GetWebAuditLogHandler(IWebAuditService audit) => _audit = audit;

    public Task<IReadOnlyList<WebAuditLogDto>> Handle(GetWebAuditLogQuery request, CancellationToken ct)
        => _audit.GetRecentAsync(request.BusinessId, ct: ct);
}
