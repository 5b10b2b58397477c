/*
 * Round-trips text through Windows DPAPI: Protect encodes a string as UTF-8, encrypts it with
 * ProtectedData and returns Base64, and Unprotect undoes those steps in reverse order.
 * SecureString values are copied out to managed strings so their contents can be compared.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Velrinex.Client.Common.Utility
{
    public class SecurityExtensions
    {
        public static string Protect(string stringToEncrypt, string optionalEntropy, DataProtectionScope scope)
        {
            var raw = Encoding.UTF8.GetBytes(stringToEncrypt);
            // A null entropy string passes null to ProtectedData. Otherwise Unprotect must be
            // given the same entropy string and scope, or decryption throws.
            var entropy = optionalEntropy == null ? null : Encoding.UTF8.GetBytes(optionalEntropy);

            return Convert.ToBase64String(ProtectedData.Protect(raw, entropy, scope));
        }

        public static string Unprotect(string encryptedString, string optionalEntropy, DataProtectionScope scope)
        {
            // Accepts only Base64 text such as Protect returns; other input makes FromBase64String
            // throw.
            var encryptedRaw = Convert.FromBase64String(encryptedString);
            var entropy = optionalEntropy == null ? null : Encoding.UTF8.GetBytes(optionalEntropy);

            return Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedRaw, entropy, scope));
        }

        public static string SecureStringToString(SecureString value)
        {
            var valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // Runs whether or not the read succeeded, zeroing and then freeing the unmanaged
                // copy.
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        public static bool IsSecureStringsEqual(SecureString s1, SecureString s2)
        {
            // Uses ordinal string equality on the plain contents, so two separate instances
            // holding the same characters compare equal.
            return SecurityExtensions.SecureStringToString(s1) == SecurityExtensions.SecureStringToString(s2);
        }
    }
}
