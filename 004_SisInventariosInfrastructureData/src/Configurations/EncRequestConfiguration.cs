/*
 * Maps EncRequest to the "enc_request" table with key IdEncRequest. It links each request to a
 * bill header and to two branch offices, one for deposit and one for send.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using SisInventarios.Infrastructure.Data.Entities;

namespace SisInventarios.Infrastructure.Data.Configurations;

public sealed class EncRequestConfiguration : IEntityTypeConfiguration<EncRequest>
{
    public void Configure(EntityTypeBuilder<EncRequest> builder)
    {
        builder.ToTable("enc_request");

        builder.HasKey(e => e.IdEncRequest);

        // Both branch office links target the same type, so each names a distinct inverse
        // collection. ClientSetNull nulls the foreign key only on tracked entities.
        builder.HasOne(d => d.IdBranchOfficeDepositNavigation).WithMany(b => b.EncRequestIdBranchOfficeDepositNavigations)
            .HasForeignKey(d => d.IdBranchOfficeDeposit)
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(d => d.IdBranchOfficeSendNavigation).WithMany(b => b.EncRequestIdBranchOfficeSendNavigations)
            .HasForeignKey(d => d.IdBranchOfficeSend)
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(d => d.IdEncBillNavigation).WithMany(b => b.EncRequests)
            .HasForeignKey(d => d.IdEncBill)
            .OnDelete(DeleteBehavior.ClientSetNull);
    }
}
