using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20260622192641_AddSiteUrlToWebSeoSettings")]
    public partial class AddSiteUrlToWebSeoSettings : Migration
    {
    }
}
