using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SisInventarios.Infrastructure.Data;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20260627173202_AddBranchDetailAndMedia")]
    public partial class AddBranchDetailAndMedia : Migration
    {
    }
}
