using System;
using System.IO;
using System.Linq;
using System.Text;
using SharpCompress.Compressors.LZMA;

namespace Velrinex.Client.Common.Utils
{
    public static class StringHelper
    {
        /// <summary>
        /// Turns plain text into HTML for a mail body: each line break becomes a &lt;br /&gt;.
        /// </summary>
        public static string ParseToHtml(string text)
        {
            return text.Replace("\r\n", "<br />").Replace("\n", "<br />");
        }

        /// <summary>
        /// The bytes read as UTF-8 text.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// A new unique id: a new GUID as text.
        /// </summary>
        public static string GetNewUniqueId()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The bytes after the first count; empty when there are no more.
        /// </summary>
        public static byte[] SkipBytes(this byte[] bytes, int count)
        {
            return bytes.Skip(count).ToArray();
        }

        /// <summary>
        /// The text as UTF-8, LZMA-compressed in the .lzma format (the 5 bytes of the coder's
        /// properties, the 8-byte length of the text, then the compressed data), as Base64.
        /// </summary>
        public static string LZMACompressStringToBase64(string text)
        {
            byte[] input = Encoding.UTF8.GetBytes(text);
            using (var output = new MemoryStream())
            {
                using (var lzma = LzmaStream.Create(new LzmaEncoderProperties(), false, output))
                {
                    output.Write(lzma.Properties, 0, lzma.Properties.Length);
                    output.Write(BitConverter.GetBytes((long)input.Length), 0, 8);
                    lzma.Write(input, 0, input.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>
        /// The text in title case for the current culture: "order date" gives "Order Date".
        /// </summary>
        public static string ToTitle(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text);
        }
    }
}
