using System.Security.Cryptography;
using System.Text;

namespace SisInventarios.Infrastructure.Services;

/// <summary>
/// Cifrado compatible con el sistema legado.
/// Clave → UTF-8 → MD5 (16 bytes). Algoritmo: TripleDES.
/// Modo ECB + PKCS7. Salida: Base64.
/// </summary>
public static class LegacyPasswordEncryptor
{
    private const string Key = "<legacy-key-placeholder>";

    public static string Encrypt(string plainText)
    {
        var keyBytes = GetKey();
        var dataToEncrypt = Encoding.UTF8.GetBytes(plainText);

        using var tdes = TripleDES.Create();
        tdes.Key = keyBytes;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;

        using var encryptor = tdes.CreateEncryptor();
        var result = encryptor.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
        return Convert.ToBase64String(result);
    }

    private static byte[] GetKey()
    {
        using var md5 = MD5.Create();
        return md5.ComputeHash(Encoding.UTF8.GetBytes(Key));
    }
}
