/*
 * Lists the logged not-found requests of one business, newest first, as read-only DTOs. The
 * projection runs inside the query, so only the shown columns are read.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs.Web;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class Web404LogRepository : IWeb404LogRepository
{
    private readonly AppDbContext _context;
    public Web404LogRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<Web404LogDto>> GetAllAsync(Guid businessId, CancellationToken ct = default)
    {
        // There is no paging, so every row of the business is returned.
        return (await _context.WebFourOhFourLogs.AsNoTracking()
            .Where(l => l.IdBussines == businessId)
            .OrderByDescending(l => l.Timestamp)
            .Select(l => new Web404LogDto(l.IdWebFourOhFourLog, l.Path, l.Referer, l.UserAgent, l.Timestamp))
            .ToListAsync(ct)).AsReadOnly();
    }
}
