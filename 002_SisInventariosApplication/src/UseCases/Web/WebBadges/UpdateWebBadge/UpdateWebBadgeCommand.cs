/*
 * MediatR request that carries a badge id and its replacement input, returning nothing.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;
namespace SisInventarios.Application.UseCases.Web.WebBadges.UpdateWebBadge;
public sealed record UpdateWebBadgeCommand(Guid Id, WebBadgeInput Data) : IRequest<Unit>;
