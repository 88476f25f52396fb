using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable
namespace SisInventarios.Infrastructure.Data.Migrations
{
    public partial class AddCategoryLayoutToWebSeo : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
