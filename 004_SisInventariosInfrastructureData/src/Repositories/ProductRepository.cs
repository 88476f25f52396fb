/*
 * Reads and maintains a business's products, each with one price row per product status. Products
 * belong to a business only through their category. Listings return active products with their
 * prices sorted by status name, and edits match the price rows by status id. Deletion only clears
 * State, and each write saves once.
 */
using Microsoft.EntityFrameworkCore;
using SisInventarios.Application.Common.Interfaces;
using SisInventarios.Application.DTOs;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Repositories;

public sealed class ProductRepository : IProductRepository
{
    private readonly AppDbContext _context;
    public ProductRepository(AppDbContext context) { _context = context; }

    public async Task<IReadOnlyList<ProductDto>> GetAllActiveAsync(Guid businessId, CancellationToken ct = default)
    {
        // Business scope comes from the category; a null Price or MinimunPrice becomes 0.
        return (await _context.Products.AsNoTracking()
            .Where(p => p.IdCategoryNavigation.IdBussines == businessId && p.State == true)
            .OrderBy(p => p.Name)
            .Select(p => new ProductDto(
                p.IdProduct, p.IdCategory, p.IdCategoryNavigation.Name, p.Code, p.Name ?? string.Empty,
                p.Description, p.CreateDate,
                p.ProductStatusPrices
                    .OrderBy(sp => sp.IdProductStatusNavigation.Name)
                    .Select(sp => new ProductStatusPriceDto(
                        sp.IdProductStatusPrice, sp.IdProductStatus, sp.IdProductStatusNavigation.Name ?? string.Empty,
                        sp.Price ?? 0, sp.MinimunPrice ?? 0))
                    .ToList()))
            .ToListAsync(ct)).AsReadOnly();
    }

    public async Task CreateAsync(Guid categoryId, string code, string name, string? description,
        IReadOnlyList<ProductStatusPriceInput> prices, CancellationToken ct = default)
    {
        var product = new Product
        {
            IdProduct = Guid.NewGuid(),
            IdCategory = categoryId,
            Code = code,
            Name = name,
            Description = description,
            CreateDate = DateTime.Now,
            State = true
        };
        // Prices are attached through the navigation collection, so adding the product also adds
        // them and one save inserts all rows.
        foreach (var p in prices)
            product.ProductStatusPrices.Add(NewPrice(product.IdProduct, p));
        _context.Products.Add(product);
        await _context.SaveChangesAsync(ct);
    }

    // Los precios se emparejan por estado: se actualizan los que siguen, se agregan los nuevos y se quitan los que no vienen.
    public async Task UpdateAsync(Guid id, Guid categoryId, string code, string name, string? description,
        IReadOnlyList<ProductStatusPriceInput> prices, CancellationToken ct = default)
    {
        // Include loads the current prices so they can be matched, changed or removed below.
        var product = await _context.Products.Include(p => p.ProductStatusPrices)
            .FirstOrDefaultAsync(p => p.IdProduct == id, ct);
        if (product is null) return;

        product.IdCategory = categoryId;
        product.Code = code;
        product.Name = name;
        product.Description = description;
        product.UpdateDate = DateTime.Now;

        // Stored statuses A and B with input B and C: A is removed here, then B gets new prices
        // and C is added below. ToList fixes the set to remove before any Remove call runs.
        foreach (var old in product.ProductStatusPrices.Where(sp => prices.All(p => p.ProductStatusId != sp.IdProductStatus)).ToList())
            _context.ProductStatusPrices.Remove(old);
        foreach (var p in prices)
        {
            var sp = product.ProductStatusPrices.FirstOrDefault(x => x.IdProductStatus == p.ProductStatusId);
            // A status with no stored price gets a new row with a fresh id; matched rows keep
            // their id.
            if (sp is null) { _context.ProductStatusPrices.Add(NewPrice(id, p)); continue; }
            sp.Price = p.Price;
            sp.MinimunPrice = p.MinimunPrice;
            sp.UpdateDate = DateTime.Now;
        }
        await _context.SaveChangesAsync(ct);
    }

    public async Task DeleteAsync(Guid id, CancellationToken ct = default)
    {
        var product = await _context.Products.FirstOrDefaultAsync(p => p.IdProduct == id, ct);
        if (product is null) return;
        // Soft delete; the product's price rows remain.
        product.State = false;
        product.UpdateDate = DateTime.Now;
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Shared by create and update; each row gets a new id and the current local time as
    /// CreateDate.
    /// </summary>
    private static ProductStatusPrice NewPrice(Guid productId, ProductStatusPriceInput p) => new()
    {
        IdProductStatusPrice = Guid.NewGuid(),
        IdProduct = productId,
        IdProductStatus = p.ProductStatusId,
        Price = p.Price,
        MinimunPrice = p.MinimunPrice,
        CreateDate = DateTime.Now
    };
}
