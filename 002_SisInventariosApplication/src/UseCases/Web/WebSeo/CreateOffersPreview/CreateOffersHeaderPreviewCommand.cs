/*
 * Request wrapping an offers header draft, answered with a string.
 */
namespace SisInventarios.Application.UseCases.Web.WebSeo.CreateOffersPreview;

using MediatR;
using SisInventarios.Application.DTOs.Web;

public sealed record CreateOffersHeaderPreviewCommand(WebOffersHeaderInput Draft) : IRequest<string>;
