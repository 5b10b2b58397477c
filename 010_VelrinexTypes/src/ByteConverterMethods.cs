/*
 * Converts byte arrays to Base64 text and back. StringToByte throws FormatException on text that
 * is not valid Base64.
 */
using System;

namespace Velrinex.Types
{
    public static class ByteConverterMethods
    {
        public static string ByteToString(byte[] Value)
        {
            return Convert.ToBase64String(Value);
        }

        public static byte[] StringToByte(string Value)
        {
            return Convert.FromBase64String(Value);
        }
    }
}
