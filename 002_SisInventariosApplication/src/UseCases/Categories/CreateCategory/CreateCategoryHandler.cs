/*
 * Creates a category for a business after checking that its name is not already used there.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Categories.CreateCategory;

public sealed class CreateCategoryHandler(ICategoryRepository repo)
    : IRequestHandler<CreateCategoryCommand, Unit>
{
    public async Task<Unit> Handle(CreateCategoryCommand request, CancellationToken ct)
    {
        // A duplicate name within the same business throws InvalidOperationException and nothing
        // is created.
        if (await repo.NameExistsAsync(request.Name, request.BusinessId, ct: ct))
            throw new InvalidOperationException(
                $"Ya existe una categoría con el nombre \"{request.Name}\".");

        await repo.CreateAsync(request.BusinessId, request.Name, request.Description, ct);
        return Unit.Value;
    }
}
