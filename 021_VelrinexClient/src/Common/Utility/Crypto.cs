/*
 * Encrypts strings to Base64 and back using a key and IV derived from a password and a fixed salt.
 * Encrypt and Decrypt each rebuild the same cipher, then push bytes through one shared
 * CryptoStream helper, so decryption needs the password used to encrypt.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Velrinex.Client.Common.Utility {
public abstract class Crypto {
/******** Encrypt Stuff **************/

public static string Encrypt(string textToEncrypt, string encryptionPassword) {
// Whitespace-only input returns an empty string, so it does not round-trip.
if (string.IsNullOrWhiteSpace(textToEncrypt)) {
return string.Empty;
}

var encryption = GetRijndaelManaged(encryptionPassword);

byte[] encTextBytes;

using (var transform = encryption.CreateEncryptor(encryption.Key, encryption.IV)) {
encTextBytes = TransfromEncTextIntoBytes(Encoding.Default.GetBytes(textToEncrypt), transform);
}

return Convert.ToBase64String(encTextBytes);
}

private static Byte[] TransfromEncTextIntoBytes(Object objPlainText, Object objTransform) {
var memoryStream = new MemoryStream();

// Disposing the stream writes the final padded block, so ToArray must follow the using block.
using (Stream csEncStream = new CryptoStream(memoryStream, (ICryptoTransform)objTransform, CryptoStreamMode.Write)) {
((CryptoStream)csEncStream).Write((byte[])objPlainText, 0, ((byte[])objPlainText).Length);
}

return memoryStream.ToArray();
}

private static SymmetricAlgorithm GetEncryptionAlgorithm(object objEncPass) {
return Aes.Create((String)objEncPass);
}

private static RijndaelManaged GetRijndaelManaged(object objEncPass) {
var pdb = new Rfc2898DeriveBytes((String)objEncPass, VI);

var rijndaelManaged = new RijndaelManaged();

// Default sizes give a 32-byte key then a 16-byte IV, read in turn from one derivation stream, so
// a given password always yields the same pair.
var keySize = rijndaelManaged.KeySize / 8;

var blockSize = rijndaelManaged.BlockSize / 8;

rijndaelManaged.Key = pdb.GetBytes(keySize);

rijndaelManaged.IV = pdb.GetBytes(blockSize);

return rijndaelManaged;
}

/******** Decrypt Stuff **************/

public static string Decrypt(string encryptedText, string encryptionPassword) {
if (string.IsNullOrWhiteSpace(encryptedText)) {
return string.Empty;
}

var encryption = GetRijndaelManaged(encryptionPassword);

byte[] bytesDec;

using (var transform = encryption.CreateDecryptor(encryption.Key, encryption.IV)) {
bytesDec = TransfromEncTextIntoBytes(Convert.FromBase64String(encryptedText), transform);
}

// Must use the same encoding as Encrypt to recover the original characters.
return Encoding.Default.GetString(bytesDec);
}

/******** Static Stuff ********/

private static readonly byte[] VI = Encoding.ASCII.GetBytes("gibberish1234567");

protected Crypto() {
}
};
}
