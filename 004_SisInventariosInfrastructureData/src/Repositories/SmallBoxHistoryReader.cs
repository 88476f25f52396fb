/*
 * Reads the movement history of one small box, newest first, pairing each amount and detail with
 * its movement type's description and type text. Missing texts become empty strings, and a null
 * amount becomes 0.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class SmallBoxHistoryReader : ISmallBoxHistoryReader
{
    private readonly AppDbContext _context;
    public SmallBoxHistoryReader(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<SmallBoxHistoryItemDto>> GetHistoryAsync(Guid smallBoxId, CancellationToken ct = default)
        => (await _context.HisotrySmallBoxes.AsNoTracking()
            .Where(h => h.IdSmallBox == smallBoxId)
            .OrderByDescending(h => h.CreateDate)
            .Select(h => new SmallBoxHistoryItemDto(
                h.IdTypeSmallBoxNavigation.Description ?? "", h.IdTypeSmallBoxNavigation.Type ?? "",
                h.Amount ?? 0, h.Detail ?? "", h.CreateDate))
            .ToListAsync(ct)).AsReadOnly();
}
