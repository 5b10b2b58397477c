/*
 * Writes text to a file without overwriting any existing one.
 */
using System.IO;

namespace Velrinex.Client.Common.IO
{
    public abstract class FileHelper
    {
        public static void WriteToFile(string path, string text)
        {
            var fileHandler = Factory.CreateFileHandler();
            
            // Each name clash appends an underscore: "out.txt" becomes "out.txt_", then
            // "out.txt__".
            while (fileHandler.Exists(path))
            {
                path += "_";
            }

            using var writer = fileHandler.Create(path);
            writer.Write(text);
        }
    }
}
