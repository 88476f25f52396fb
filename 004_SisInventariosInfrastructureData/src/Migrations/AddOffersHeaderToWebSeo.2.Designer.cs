using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SisInventarios.Domain.Enums;
using SisInventarios.Infrastructure.Data;

#nullable disable

namespace SisInventarios.Infrastructure.Data.Migrations;

[DbContext(typeof(AppDbContext))]
[Migration("20260714033456_AddOffersHeaderToWebSeo")]
public partial class AddOffersHeaderToWebSeo : Migration
{
}
