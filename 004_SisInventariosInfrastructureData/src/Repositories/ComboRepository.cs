/*
 * Reads and maintains combos, each built from product-price lines and category lines kept in two
 * child tables. The read merges both kinds into one ComboItemDto list tagged by item type. Writes
 * accept the same shape back as ComboItemInput, and AddItems splits it by type into the two
 * tables. Every write ends in a single SaveChangesAsync, and deletion only clears State.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class ComboRepository : IComboRepository
{
    /// <summary>
    /// Shared by the read, which labels product lines with it, and by AddItems, which files every
    /// item whose type differs from it as a category line.
    /// </summary>
    private const string Producto = "PRODUCTO";
    private readonly AppDbContext _context;
    public ComboRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<ComboDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Projects to an anonymous shape with separate product and category lists; these are
        // merged into one list only after loading. Missing amounts read as 0.
        var combos = await _context.Combos.AsNoTracking()
            .Where(c => c.IdBussines == businessId && c.State == true)
            .OrderBy(c => c.Name)
            .Select(c => new
            {
                c.IdCombo, c.Name, c.Price, c.MinimunPrice, c.ValidDate,
                Products = c.ComboProducts.Select(i => new ComboItemDto(
                    i.IdProductStatusPrice, Producto,
                    i.IdProductStatusPriceNavigation.IdProductNavigation.Name ?? string.Empty,
                    i.IdProductStatusPriceNavigation.IdProductStatusNavigation.Name,
                    i.IdProductStatusPriceNavigation.IdProductNavigation.IdCategoryNavigation.Name,
                    i.Amount ?? 0)).ToList(),
                Categories = c.ComboCategories.Select(i => new ComboItemDto(
                    i.IdCategory, "CATEGORIA", i.IdCategoryNavigation.Name, null,
                    i.IdCategoryNavigation.Name, i.Amount ?? 0)).ToList()
            })
            .ToListAsync(ct);

        // Product lines come first, then category lines; a null Price or MinimunPrice becomes 0.
        return combos.Select(c => new ComboDto(
            c.IdCombo, c.Name, c.Price ?? 0, c.MinimunPrice ?? 0, c.ValidDate,
            c.Products.Concat(c.Categories).ToList())).ToList().AsReadOnly();
    }

    public async Task<IReadOnlyList<ProductStatusPriceOptionDto>> GetProductOptionsAsync(Guid businessId, CancellationToken ct = default)
    {
        // Only price rows whose product and status are both active are offered, scoped to the
        // business through the product's category, and sorted by product name, then status name.
        return (await _context.ProductStatusPrices.AsNoTracking()
            .Where(sp => sp.IdProductNavigation.IdCategoryNavigation.IdBussines == businessId
                         && sp.IdProductNavigation.State == true && sp.IdProductStatusNavigation.State == true)
            .OrderBy(sp => sp.IdProductNavigation.Name).ThenBy(sp => sp.IdProductStatusNavigation.Name)
            .Select(sp => new ProductStatusPriceOptionDto(
                sp.IdProductStatusPrice,
                sp.IdProductNavigation.Code ?? string.Empty,
                sp.IdProductNavigation.Name ?? string.Empty,
                sp.IdProductStatusNavigation.Name ?? string.Empty,
                sp.IdProductNavigation.IdCategoryNavigation.Name,
                sp.Price ?? 0, sp.MinimunPrice ?? 0))
            .ToListAsync(ct)).AsReadOnly();
    }

    /// <summary>
    /// Only active combos of the business count, and excludeId skips the combo being edited.
    /// </summary>
    public Task<bool> NameExistsAsync(string name, Guid businessId, Guid? excludeId = null, CancellationToken ct = default)
        => _context.Combos.AsNoTracking().AnyAsync(c =>
            c.Name == name && c.IdBussines == businessId && c.State == true &&
            (excludeId == null || c.IdCombo != excludeId.Value), ct);

    public async Task CreateAsync(Guid userId, Guid businessId, string name, decimal price, decimal minimunPrice,
        DateTime validDate, IReadOnlyList<ComboItemInput> items, CancellationToken ct = default)
    {
        var combo = new Combo
        {
            IdCombo = Guid.NewGuid(),
            IdUser = userId,
            IdBussines = businessId,
            Name = name,
            Price = price,
            MinimunPrice = minimunPrice,
            ValidDate = validDate,
            CreateDate = DateTime.Now,
            State = true
        };
        _context.Combos.Add(combo);
        // Child rows reference the new id directly; the header and its lines are inserted by the
        // same SaveChangesAsync below.
        AddItems(combo.IdCombo, items);
        await _context.SaveChangesAsync(ct);
    }

    // Los items se reemplazan por los que manda el formulario.
    public async Task UpdateAsync(Guid id, string name, decimal price, decimal minimunPrice, DateTime validDate,
        IReadOnlyList<ComboItemInput> items, CancellationToken ct = default)
    {
        // Both child collections are loaded with Include, so the existing lines are tracked and
        // RemoveRange can mark them for deletion.
        var combo = await _context.Combos.Include(c => c.ComboProducts).Include(c => c.ComboCategories)
            .FirstOrDefaultAsync(c => c.IdCombo == id, ct);
        if (combo is null) return;

        combo.Name = name;
        combo.Price = price;
        combo.MinimunPrice = minimunPrice;
        combo.ValidDate = validDate;
        combo.UpdateDate = DateTime.Now;
        // Old lines are deleted and new ones are inserted with fresh ids, so line ids change on
        // every edit even when the items are the same; an empty list leaves the combo with no
        // lines.
        _context.ComboProducts.RemoveRange(combo.ComboProducts);
        _context.ComboCategories.RemoveRange(combo.ComboCategories);
        AddItems(id, items);
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var combo = await _context.Combos.FirstOrDefaultAsync(c => c.IdCombo == id, ct);
        if (combo is null) return;
        combo.State = false;
        combo.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    private void AddItems(Guid comboId, IReadOnlyList<ComboItemInput> items)
    {
        foreach (var i in items)
        {
            // Any other type, including null, is stored as a category line, with ReferenceId taken
            // as a category id. Repeated inputs become repeated rows.
            if (i.ItemType == Producto)
                _context.ComboProducts.Add(new ComboProduct { IdComboProduct = Guid.NewGuid(), IdCombo = comboId, IdProductStatusPrice = i.ReferenceId, Amount = i.Amount });
            else
                _context.ComboCategories.Add(new ComboCategory { IdComboCategory = Guid.NewGuid(), IdCombo = comboId, IdCategory = i.ReferenceId, Amount = i.Amount });
        }
    }
}
