namespace SisInventarios.Application.UseCases.Web.WebProducts.UpdateWebProduct;

using MediatR;
using SisInventarios.Application.DTOs.Web;

/// <summary>
/// Actualiza un producto web. BusinessId se pasa explícito para validaciones de slug y para el log
/// de auditoría.
/// </summary>
public sealed record UpdateWebProductCommand(
    Guid Id,
    Guid BusinessId,
    Guid UserId,
    WebProductInput Data,
    IReadOnlyList<WebProductSpecInput>? Specs = null,
    IReadOnlyList<Guid>? RelatedIds = null) : IRequest<Unit>;
