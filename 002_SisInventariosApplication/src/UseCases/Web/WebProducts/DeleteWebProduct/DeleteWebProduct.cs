/*
 * Deletes a web product by id and then writes an audit entry for that delete under the given
 * business and user.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebProducts.DeleteWebProduct;

public sealed record DeleteWebProductCommand(Guid Id, Guid BusinessId, Guid UserId) : IRequest<Unit>;

public sealed class DeleteWebProductHandler : IRequestHandler<DeleteWebProductCommand, Unit>
{
    private readonly IWebProductRepository _repo;
    private readonly IWebAuditService _audit;

    public DeleteWebProductHandler(IWebProductRepository repo, IWebAuditService audit)
    { _repo = repo; _audit = audit; }

    public async Task<Unit> Handle(DeleteWebProductCommand request, CancellationToken ct)
    {
        await _repo.DeleteAsync(request.Id, ct);
        // The audit entry is written only after the delete returns, so an exception from the
        // delete means no entry; it names the entity "WebProduct" with the deleted id and passes
        // null as the last value argument.
        await _audit.LogAsync(request.BusinessId, request.UserId,
            "WebProduct", request.Id, Common.Interfaces.WebAuditActionType.Delete, null, ct);
        return Unit.Value;
    }
}
