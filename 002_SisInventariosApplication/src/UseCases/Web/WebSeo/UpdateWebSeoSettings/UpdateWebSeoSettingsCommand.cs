using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebSeo.UpdateWebSeoSettings
{
    public sealed record UpdateWebSeoSettingsCommand(
        Guid BusinessId,
        Guid UserId,
        WebSeoSettingsInput Data)
        : IRequest<Unit>;
}
