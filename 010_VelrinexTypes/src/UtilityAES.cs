using System.Security.Cryptography;
using System.Text;

namespace Velrinex.Types
{
    /// <summary>
    /// AES over bytes, for the payloads of compressed documents (DocumentManagement, part 021):
    /// the key and vector are derived from the password as AESEncryption derives them.
    /// </summary>
    public abstract class UtilityAES
    {
        public static byte[] Encrypt(byte[] data, string password)
        {
            using (var aes = Create(password))
            using (var transform = aes.CreateEncryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static byte[] Decrypt(byte[] data, string password)
        {
            using (var aes = Create(password))
            using (var transform = aes.CreateDecryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static Aes Create(string password)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Key = new PasswordDeriveBytes(password, Encoding.ASCII.GetBytes("msAan7uaAIdrbe"), "SHA1", 1).GetBytes(16);
            aes.IV = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_1");
            return aes;
        }
    }
}
