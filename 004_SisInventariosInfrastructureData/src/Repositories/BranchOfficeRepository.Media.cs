using Microsoft.EntityFrameworkCore;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

/// <summary>Galería de la sucursal (branch_office_media): las filas guardan el path base de las variantes.</summary>
public sealed partial class BranchOfficeRepository
{
    public async Task<IReadOnlyList<(Guid Id, string PathBase, string? AltText, bool IsMain, int SortOrder)>> GetMediaAsync(
        Guid branchId, CancellationToken ct = default)
    {
        var rows = await _context.BranchOfficeMedia.AsNoTracking()
            .Where(m => m.IdBranchOffice == branchId)
            .OrderBy(m => m.SortOrder).ThenBy(m => m.CreateDate)
            .Select(m => new { m.IdBranchOfficeMedia, m.MediaPathBase, m.AltText, m.IsMain, m.SortOrder })
            .ToListAsync(ct);
        return rows.Select(m => (m.IdBranchOfficeMedia, m.MediaPathBase, m.AltText, m.IsMain, m.SortOrder)).ToList().AsReadOnly();
    }

    public async Task<Guid> AddMediaAsync(Guid branchId, string pathBase, string? altText, CancellationToken ct = default)
    {
        var media = new BranchOfficeMedia
        {
            IdBranchOfficeMedia = Guid.NewGuid(),
            IdBranchOffice = branchId,
            MediaPathBase = pathBase,
            AltText = altText,
            SortOrder = await _context.BranchOfficeMedia.CountAsync(m => m.IdBranchOffice == branchId, ct),
            CreateDate = DateTime.UtcNow
        };
        _context.BranchOfficeMedia.Add(media);
        await _context.SaveChangesAsync(ct);
        return media.IdBranchOfficeMedia;
    }

    public async Task<string?> DeleteMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        var media = await _context.BranchOfficeMedia.FirstOrDefaultAsync(m => m.IdBranchOfficeMedia == mediaId, ct);
        if (media is null) return null;
        _context.BranchOfficeMedia.Remove(media);
        await _context.SaveChangesAsync(ct);
        return media.MediaPathBase;
    }

    public async Task SetMainMediaAsync(Guid mediaId, CancellationToken ct = default)
    {
        var branchId = await _context.BranchOfficeMedia.Where(m => m.IdBranchOfficeMedia == mediaId)
            .Select(m => m.IdBranchOffice).FirstOrDefaultAsync(ct);
        foreach (var m in await _context.BranchOfficeMedia.Where(m => m.IdBranchOffice == branchId).ToListAsync(ct))
        {
            m.IsMain = m.IdBranchOfficeMedia == mediaId;
            m.UpdateDate = DateTime.UtcNow;
        }
        await _context.SaveChangesAsync(ct);
    }

    public async Task ReorderMediaAsync(Guid branchId, IReadOnlyList<Guid> orderedIds, CancellationToken ct = default)
    {
        var media = await _context.BranchOfficeMedia.Where(m => m.IdBranchOffice == branchId)
            .ToDictionaryAsync(m => m.IdBranchOfficeMedia, ct);
        for (var i = 0; i < orderedIds.Count; i++)
        {
            if (!media.TryGetValue(orderedIds[i], out var m)) continue;
            m.SortOrder = i;
            m.UpdateDate = DateTime.UtcNow;
        }
        await _context.SaveChangesAsync(ct);
    }
}
