/*
 * Encrypts and decrypts text with AES in CBC mode and exchanges ciphertext as Base64 strings. Both
 * methods derive the same 16-byte key from the password with PasswordDeriveBytes (SHA1, one
 * iteration) over a fixed salt, and both use a fixed vector. Because of this, text encrypted by
 * AESEncrypt decrypts with AESDecrypt under the same password. A different password or altered
 * input usually fails at padding removal with a CryptographicException.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Velrinex.Client.Common.IO.Encryption;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Windows.IO.Encryption;

/// <summary>
/// Implementation of AES decryption and encryption
/// </summary>
[UsedByPlugins]
public class EncryptionHelperDesktop : IEncryptionHelper
{
    public string AESDecrypt(string cipherText, string password)
    {
        byte[] saltStringBytes = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
        // Vector and hash name as Velrinex.Types.AESEncryption has them (AES takes a 16-byte vector).
        byte[] ivStringBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_1");
        byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

        var keyStringGenerator = new PasswordDeriveBytes(password, saltStringBytes, "SHA1", 1);
        // Sixteen bytes give a 128-bit AES key, and the default Rijndael block size of 128 bits
        // matches the 16-byte vector.
        byte[] keyStringBytes = keyStringGenerator.GetBytes(16);

        ICryptoTransform decryptor = new RijndaelManaged { Mode = CipherMode.CBC }.CreateDecryptor(keyStringBytes, ivStringBytes);

        string plaintext;

        using (var msDecrypt = new MemoryStream(cipherTextBytes))
        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
        {
            // After padding removal the plaintext is never longer than the ciphertext, so this
            // buffer always fits. The reads loop because CryptoStream may return fewer bytes than
            // requested.
            byte[] fromEncrypt = new byte[cipherTextBytes.Length];

            int fromEncryptCount = 0;
            int read;
            while ((read = csDecrypt.Read(fromEncrypt, fromEncryptCount, fromEncrypt.Length - fromEncryptCount)) > 0)
            {
                fromEncryptCount += read;
            }

            msDecrypt.Close();
            csDecrypt.Close();

            plaintext = Encoding.UTF8.GetString(fromEncrypt, 0, fromEncryptCount);
        }

        return plaintext;
    }

    public string AESEncrypt(string plainText, string password)
    {
        byte[] saltStringBytes = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
        // Vector and hash name as Velrinex.Types.AESEncryption has them (AES takes a 16-byte vector).
        byte[] ivStringBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_1");
        byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        var keyStringGenerator = new PasswordDeriveBytes(password, saltStringBytes, "SHA1", 1);
        var keyStringBytes = keyStringGenerator.GetBytes(16);

        ICryptoTransform encryptor = new RijndaelManaged { Mode = CipherMode.CBC }.CreateEncryptor(keyStringBytes, ivStringBytes);

        using var memoryStream = new MemoryStream();
        using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
        // FlushFinalBlock writes the padded last block, and without it ToArray would miss that
        // block. With the default PKCS7 padding, 5 plaintext bytes become 16 ciphertext bytes (24
        // Base64 characters), and 16 bytes become 32.
        cryptoStream.FlushFinalBlock();
        byte[] cipherTextBytes = memoryStream.ToArray();
        memoryStream.Close();
        cryptoStream.Close();
        return Convert.ToBase64String(cipherTextBytes);
    }
}
