using MediatR;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.UseCases.Web.WebSeo.GetWebSeoSettings
{
    public sealed record GetWebSeoSettingsQuery(Guid BusinessId)
        : IRequest<WebSeoSettingsDto>;
}
