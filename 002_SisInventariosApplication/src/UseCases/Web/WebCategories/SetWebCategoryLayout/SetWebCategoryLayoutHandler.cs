/*
 * Stores a business's category layout in the SEO settings repository, first replacing any unknown
 * value with a default; no audit entry is written.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Web.WebCategories.SetWebCategoryLayout;

public sealed class SetWebCategoryLayoutHandler
    : IRequestHandler<SetWebCategoryLayoutCommand, Unit>
{
    private readonly IWebSeoSettingsRepository _repo;

    public SetWebCategoryLayoutHandler(IWebSeoSettingsRepository repo)
        => _repo = repo;

    public async Task<Unit> Handle(SetWebCategoryLayoutCommand request, CancellationToken ct)
    {
        var validValues = new[] { "icons", "cards1", "cards2" };
        // Any value outside the three allowed names falls back to "icons": "cards3" or null
        // becomes "icons", and since the match is case-sensitive, "Cards1" does too.
        var layout = validValues.Contains(request.Layout) ? request.Layout : "icons";
        await _repo.SetCategoryLayoutAsync(request.BusinessId, layout, request.UserId, ct);
        return Unit.Value;
    }
}
