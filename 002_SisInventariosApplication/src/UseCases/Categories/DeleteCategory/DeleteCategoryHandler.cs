/*
 * Deletes a category through its repository. Unlike the branch and business deletions, it calls no
 * IUnitOfWork save here.
 */
using MediatR;
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Application.UseCases.Categories.DeleteCategory;

public sealed class DeleteCategoryHandler(ICategoryRepository repo)
    : IRequestHandler<DeleteCategoryCommand, Unit>
{
    public async Task<Unit> Handle(DeleteCategoryCommand request, CancellationToken ct)
    {
        await repo.DeleteAsync(request.Id, ct);
        return Unit.Value;
    }
}
