using MediatR;

namespace SisInventarios.Application.UseCases.Web.WebSeo.UploadOffersMedia
{
    public sealed record UploadOffersMediaCommand(
        Guid BusinessId,
        byte[] Content) : IRequest<string>;
}
