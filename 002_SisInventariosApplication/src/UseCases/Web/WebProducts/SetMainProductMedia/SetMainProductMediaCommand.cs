/*
 * Request that carries only the ID of the media item to set as main.
 */
namespace SisInventarios.Application.UseCases.Web.WebProducts.SetMainProductMedia;

using MediatR;

public sealed record SetMainProductMediaCommand(Guid MediaId) : IRequest<Unit>;
