/*
 * Maps the Change entity to the "changes" table with key IdChanges. It links Change to two
 * ProductStatusPrice rows (previous and new), a branch office and a bill header. Each link names
 * its inverse collection, so EF Core pairs the navigations instead of inferring extra foreign
 * keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Configurations;

public sealed class ChangeConfiguration : IEntityTypeConfiguration<Change>
{
    public void Configure(EntityTypeBuilder<Change> builder)
    {
        builder.ToTable("changes");

        builder.HasKey(e => e.IdChanges);

        // Both this link and the next point at ProductStatusPrice, so each needs its own inverse
        // collection. ClientSetNull clears the key only on tracked entities in memory.
        builder.HasOne(d => d.IdProductStatusPriceLastNavigation).WithMany(p => p.ChangeIdProductStatusPriceLastNavigations)
            .HasForeignKey(d => d.IdProductStatusPriceLast)
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(d => d.IdProductStatusPriceNewNavigation).WithMany(p => p.ChangeIdProductStatusPriceNewNavigations)
            .HasForeignKey(d => d.IdProductStatusPriceNew)
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(d => d.IdBranchOfficeNavigation).WithMany(b => b.Changes)
            .HasForeignKey(d => d.IdBranchOffice)
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.Property(e => e.IdEncBill).HasColumnName("ID_enc_bill");

        // Unlike the links above, SetNull makes the database itself null ID_enc_bill when the bill
        // is deleted.
        builder.HasOne(d => d.IdEncBillNavigation).WithMany(b => b.Changes)
            .HasForeignKey(d => d.IdEncBill)
            .OnDelete(DeleteBehavior.SetNull);
    }
}
