using PluginAttribute;

namespace Velrinex.Client.Common.IO.Encryption
{
  /// <summary>
  /// Implements the encryption helper.
  /// </summary>
  public interface IEncryptionHelper
  {
    /// <summary>
    /// Encrypts a string using encryption algorithm (AES).
    /// </summary>
    /// <param name="plainText">The plain text.</param>
    /// <param name="password">The password.</param>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string AESEncrypt(string plainText, string password);

    /// <summary>
    /// Decrypts a string using encryption algorithm (AES).
    /// </summary>
    /// <param name="cipherText">The cipher text.</param>
    /// <param name="password">The password.</param>
    /// <returns>string</returns>
    [ReturnType(typeof(string))]
    string AESDecrypt(string cipherText, string password);
  }
}
