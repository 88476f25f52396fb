namespace SisInventarios.Application.UseCases.Web.WebProducts.SetWebProductPublished;

using MediatR;
using SisInventarios.Application.Common.Interfaces;

/// <summary>
/// Cambia el estado de publicación y registra en auditoría como Publish/Unpublish explícitos.
/// </summary>
public sealed record SetWebProductPublishedCommand(
    Guid Id,
    Guid BusinessId,
    Guid UserId,
    bool Published) : IRequest<Unit>;
