/*
 * Wraps FileInfo behind IFileInfo; Create must run before Length, and it returns the same instance
 * so calls chain.
 */
using System.IO;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.IO
{
    [UsedByPlugins]
    public class FileInfoHandler : IFileInfo
    {
        private FileInfo fileInfo;

        public IFileInfo Create(string fileName)
        {
            fileInfo = new FileInfo(fileName);
            return this;
        }

        public long Length
        {
            get { return fileInfo.Length; }
        }
    }
}
