using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebPages.CreatePagePreview;

/// <summary>
/// Generates a transient preview token for an unsaved page (or a published page
/// being edited) so the team can review the rendered layout without publishing.
/// </summary>
public sealed record CreatePagePreviewCommand(WebPageInput Draft) : IRequest<string>;
