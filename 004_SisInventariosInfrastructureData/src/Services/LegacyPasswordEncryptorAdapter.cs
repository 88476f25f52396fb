/*
 * Exposes the static legacy encryption routine through IPasswordEncryptor by direct delegation.
 */
using SisInventarios.Application.Common.Interfaces;

namespace SisInventarios.Infrastructure.Services;

public sealed class LegacyPasswordEncryptorAdapter : IPasswordEncryptor
{
    public string Encrypt(string plainText) => LegacyPasswordEncryptor.Encrypt(plainText);
}
