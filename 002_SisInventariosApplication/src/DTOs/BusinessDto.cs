/*
 * Read model of a business, with optional address, logo bytes, banner bytes and creation date.
 */
namespace SisInventarios.Application.DTOs;

public sealed record BusinessDto(
    Guid Id,
    string Name,
    string? Address,
    byte[]? LogoData,
    byte[]? BannerData,
    DateTime? CreateDate);
