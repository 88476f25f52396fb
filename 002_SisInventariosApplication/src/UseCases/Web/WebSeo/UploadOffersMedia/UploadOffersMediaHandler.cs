using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebSeo.UploadOffersMedia
{
    /// <summary>
    /// Procesa un archivo y sube sus variantes a IMediaStorageService.
    /// </summary>
    public sealed class UploadOffersMediaHandler
        : IRequestHandler<UploadOffersMediaCommand, string>
    {
        private readonly IImageProcessingService _images;
        private readonly IMediaStorageService _storage;

        public UploadOffersMediaHandler(
            IImageProcessingService images,
            IMediaStorageService storage)
        {
            _images = images;
            _storage = storage;
        }

        public async Task<string> Handle(UploadOffersMediaCommand request, CancellationToken ct)
        {
            using var ms = new MemoryStream(request.Content);

            var variants = await _images.GenerateVariantsAsync(ms, ct);

            // Construimos base path: offers/{businessId}/{guid}
            var guid = Guid.NewGuid();
            var pathBase = $"offers/{request.BusinessId:N}/{guid:N}";

            // Subir cada variante al storage
            foreach (var v in variants)
            {
                var fileName = $"{pathBase}-{v.VariantSuffix}.{v.Extension}";
                await _storage.UploadAsync(fileName, v.Bytes, v.ContentType, ct);
            }

            return pathBase;
        }
    }
}
