/*
 * Encrypts strings to Base64 text and back with AES-128 in CBC mode, where a password becomes the
 * key. Both methods derive the key the same way, from the password, a fixed ASCII salt and one
 * SHA1 round of PasswordDeriveBytes. Both also use the same fixed 16-byte ASCII initialization
 * vector. So Decrypt can only read back text that Encrypt produced with the same password. The
 * class is abstract and has only static methods, so it is called as AESEncryption.Encrypt and
 * AESEncryption.Decrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Velrinex.Types
{
    public abstract class AESEncryption
    {
        #region Methods

        public static string Encrypt(string plainText, string password)
        {
            var saltBytes = Encoding.ASCII.GetBytes("msAan7uaAIdrbe");
            var vectorBytes = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_1");
            var keyIterations = 1;
            var keyBitSize = 128;
            // Takes 128 / 8 = 16 bytes, an AES-128 key. Decrypt repeats this derivation step by
            // step, so any change to the salt, hash name, iteration count or size must be made in
            // both methods.
            var keyBytes = new PasswordDeriveBytes(password, saltBytes, "SHA1", keyIterations).GetBytes(keyBitSize / 8);

            // A null plainText makes GetBytes throw ArgumentNullException.
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            var cipherBytes = default(byte[]);
            var encryptor = new RijndaelManaged
            {
                Mode = CipherMode.CBC
            }.CreateEncryptor(keyBytes, vectorBytes);
            using (var stream = new MemoryStream())
            {
                using (var cs = new CryptoStream(stream, encryptor, CryptoStreamMode.Write))
                {
                    cs.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // Writes the last block with its padding, so ToArray must come after this
                    // call. A 5-byte input becomes one 16-byte block, which is 24 Base64
                    // characters.
                    cs.FlushFinalBlock();
                    cipherBytes = stream.ToArray();

                    stream.Close();
                    cs.Close();
                }
            }

            return Convert.ToBase64String(cipherBytes);
        }

        public static string Decrypt(string cipherText, string password)
        {
            // Null and empty input both give an empty string instead of an exception.
            if (cipherText == null) return string.Empty;

            if (cipherText.Length == 0)
            {
                return string.Empty;
            }


            byte[] salt_bytes;
            byte[] vector_bytes;
            var salt_phrase = "msAan7uaAIdrbe";
            var vector_phrase = "IV_PLACEHOLDER_1";
            {
                salt_bytes = Encoding.ASCII.GetBytes(salt_phrase);
                vector_bytes = Encoding.ASCII.GetBytes(vector_phrase);
            }



            // Throws FormatException when the text is not valid Base64.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            var keyIterations = 1;
            var keyBitSize = 128;
            var keyBytes = new PasswordDeriveBytes(password, salt_bytes, "SHA1", keyIterations).GetBytes(keyBitSize / 8);

            var encryptor = new RijndaelManaged
            {
                Mode = CipherMode.CBC
            }.CreateDecryptor(keyBytes, vector_bytes);
            {
                using (var stream = new MemoryStream(cipherBytes))
                {
                    using (var cs = new CryptoStream(stream, encryptor, CryptoStreamMode.Read))
                    {
                        // The cipher length is an upper bound for the buffer, because removing the
                        // padding only shrinks the data.
                        var plainTextBytes = new byte[cipherBytes.Length];
                        // Reads until the stream ends without throwing and returns the real count.
                        // For 16 cipher bytes that hold 5 characters it returns 5, and only those
                        // bytes are decoded. A wrong password gives another key, so either the
                        // padding check throws or the bytes differ from the original.
                        var decryptedByteCount = cs.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
                        stream.Close();
                        cs.Close();

                        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                    }
                }
            }
        }

        #endregion
    }
}
