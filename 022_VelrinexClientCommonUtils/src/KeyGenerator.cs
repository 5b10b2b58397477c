using System.Security.Cryptography;
using System.Text;

namespace Velrinex.Client.Common.Utils
{
    public static class KeyGenerator
    {
        /// <summary>
        /// The SHA-256 hash of the text (UTF-8) as lower-case hex, for example to make a storage key
        /// of a text that must not appear in the key itself.
        /// </summary>
        public static string GetSHA256Hash(string text)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
            return System.Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
