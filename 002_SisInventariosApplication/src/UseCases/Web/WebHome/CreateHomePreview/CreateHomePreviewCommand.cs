/*
 * Request carrying a draft home configuration and expecting a string response.
 */
using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebHome.CreateHomePreview;

public sealed record CreateHomePreviewCommand(WebHomeConfigInput Draft) : IRequest<string>;
