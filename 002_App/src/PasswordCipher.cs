using System;
using System.Text;

/// <summary>
/// Turns a password or key into the ciphered text that is stored in the settings and back: the
/// UTF-8 bytes, padded with zero bytes to whole 8-byte blocks, are enciphered by XteaCipher and
/// written as Base64.
/// </summary>
internal static class PasswordCipher
{
    /// <summary>
    /// Null or empty text gives an empty string.
    /// </summary>
    public static string Encrypt(string plain)
    {
        if (string.IsNullOrEmpty(plain))
        {
            return string.Empty;
        }
        byte[] bytes = Encoding.UTF8.GetBytes(plain);
        byte[] padded = new byte[(bytes.Length + 7) / 8 * 8];
        Array.Copy(bytes, padded, bytes.Length);
        return Convert.ToBase64String(XteaCipher.EncryptBytes(padded));
    }

    /// <summary>
    /// Null or empty text, text that is not Base64 and a length that is no whole number of blocks
    /// all give an empty string. The zero bytes of the padding are dropped.
    /// </summary>
    public static string Decrypt(string ciphered)
    {
        if (string.IsNullOrEmpty(ciphered))
        {
            return string.Empty;
        }
        byte[] bytes;
        try
        {
            bytes = Convert.FromBase64String(ciphered);
        }
        catch (FormatException)
        {
            return string.Empty;
        }
        byte[] plain = XteaCipher.DecryptSafe(bytes);
        if (plain == null)
        {
            return string.Empty;
        }
        int length = plain.Length;
        while (length > 0 && plain[length - 1] == 0)
        {
            length--;
        }
        return Encoding.UTF8.GetString(plain, 0, length);
    }
}
