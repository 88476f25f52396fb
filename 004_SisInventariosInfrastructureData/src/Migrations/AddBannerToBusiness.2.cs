/*
 * Declares an EF Core migration for AppDbContext; the Migration attribute's id sets its place in
 * the apply order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SisInventarios.Infrastructure.Data.Migrations;

[DbContext(typeof(AppDbContext))]
[Migration("20260729202724_AddBannerToBusiness")]
public partial class AddBannerToBusiness : Migration
{
    /// <summary>
    /// EF Core's migration tooling creates migrations through a parameterless constructor.
    /// </summary>
    public AddBannerToBusiness()
    { }
}
