/*
 * Reads the 404 log entries recorded for one business.
 */
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Application.Common.Interfaces;

public interface IWeb404LogRepository
{
    Task<IReadOnlyList<Web404LogDto>> GetAllAsync(Guid businessId, CancellationToken ct = default);
}
