/*
 * Returns the 404 log entries of one business by forwarding the business id to the log
 * repository's GetAllAsync. Ordering and any limit on the entries are decided by the repository.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.Web404.GetWeb404Log;

public sealed record GetWeb404LogQuery(Guid BusinessId) : IRequest<IReadOnlyList<Web404LogDto>>;

public sealed class GetWeb404LogHandler : IRequestHandler<GetWeb404LogQuery, IReadOnlyList<Web404LogDto>>
{
    private readonly IWeb404LogRepository _repo;
    public GetWeb404LogHandler(IWeb404LogRepository repo) => _repo = repo;

    public Task<IReadOnlyList<Web404LogDto>> Handle(GetWeb404LogQuery request, CancellationToken ct)
        => _repo.GetAllAsync(request.BusinessId, ct);
}
