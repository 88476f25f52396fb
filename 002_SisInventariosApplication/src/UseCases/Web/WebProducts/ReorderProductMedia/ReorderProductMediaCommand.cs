/*
 * Carries a web product ID and its media IDs in the desired order.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.ReorderProductMedia;

using MediatR;

public sealed record ReorderProductMediaCommand(
    Guid WebProductId,
    IReadOnlyList<Guid> OrderedIds) : IRequest<Unit>;
