using System.IO;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// File name helpers of DocumentManagement.
    /// </summary>
    public static class ExtensionClass
    {
        /// <summary>
        /// The extension of a file name without its dot ("report.pdf" gives "pdf"), or an empty
        /// string for a name without one.
        /// </summary>
        public static string GetFileExtension(string fileName)
        {
            return Path.GetExtension(fileName).TrimStart('.');
        }
    }
}
