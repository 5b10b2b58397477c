/*
 * Returns the file-name part of a path with a fixed substring removed; the no-extension variant
 * strips the extension from that cleaned name.
 */
using System.IO;

namespace Velrinex.Client.Common.Utils
{
    public abstract class PathExtension
    {
        public static string GetFileName(string fileName)
        {
            // Null or empty input is returned as is, before any path parsing.
            if (string.IsNullOrEmpty(fileName)) return fileName;

            return Path.GetFileName(fileName).Replace("__UNREADABLE_STRING__", string.Empty);
        }

        public static string GetFileNameWithoutExtension(string fileName)
        {
            return Path.GetFileNameWithoutExtension(GetFileName(fileName));
        }
    }
}
