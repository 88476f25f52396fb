/*
 * Declares a single operation that turns a plain-text string into another string.
 */
namespace SisInventarios.Application.Common.Interfaces;

public interface IPasswordEncryptor
{
    string Encrypt(string plainText);
}
