/*
 * Updates a category after rejecting a name already used by another category of the same business.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Categories.UpdateCategory;

public sealed class UpdateCategoryHandler(ICategoryRepository repo)
    : IRequestHandler<UpdateCategoryCommand, Unit>
{
    public async Task<Unit> Handle(UpdateCategoryCommand request, CancellationToken ct)
    {
        // The category's own Id is excluded, so keeping the same name passes, while renaming to
        // another category's name throws. BusinessId is used only for this check.
        if (await repo.NameExistsAsync(request.Name, request.BusinessId, request.Id, ct))
            throw new InvalidOperationException(
                $"Ya existe una categoría con el nombre \"{request.Name}\".");

        await repo.UpdateAsync(request.Id, request.Name, request.Description, ct);
        return Unit.Value;
    }
}
