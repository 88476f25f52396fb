/*
 * Commits repository changes with one SaveChangesAsync call that returns an int result.
 */
namespace SisInventarios.Application.Common.Interfaces;

public interface IUnitOfWork
{
    Task<int> SaveChangesAsync(CancellationToken ct = default);
}
