/*
 * Uploads image bytes, with optional alt text, for a branch office.
 */
using MediatR;

namespace SisInventarios.Application.UseCases.BranchOffices.BranchMedia;

public sealed record UploadBranchMediaCommand(
    Guid   BranchOfficeId,
    byte[] Content,
    string? AltText) : IRequest<Guid>;
