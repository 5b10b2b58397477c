/*
 * Opens a FileStream from this library's own mode, access and share enums and keeps it in a single
 * field that Close, Flush, Dispose and GetStream all act on, so Create must run before any of
 * them.
 */
using System;
using System.IO;
using Velrinex.Client.Common.IO.Enums;
using Velrinex.Client.Common.PluginAttribute;
using FileAccess = Velrinex.Client.Common.IO.Enums.FileAccess;
using FileMode = Velrinex.Client.Common.IO.Enums.FileMode;
using FileShare = Velrinex.Client.Common.IO.Enums.FileShare;

namespace Velrinex.Client.Common.IO
{
    [UsedByPlugins]
    public class FileStreamHandler : IFileStream, IDisposable
    {
        private FileStream fileStream;

        public void Close()
        {
            fileStream.Close();
        }

        public IFileStream Create(string fileName, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            System.IO.FileMode fMode;
            System.IO.FileAccess fAccess;
            System.IO.FileShare fShare;
            
            // Only Open opens an existing file; every other mode uses Create, which makes or
            // truncates the file.
            switch (fileMode)
            {
                case (FileMode.Open):
                    fMode = System.IO.FileMode.Open;
                    break;
                default:
                    fMode = System.IO.FileMode.Create;
                    break;
            }
            // Only Read stays read-only; any other access value maps to ReadWrite.
            switch (fileAccess)
            {
                case (FileAccess.Read):
                    fAccess = System.IO.FileAccess.Read;
                    break;
                default:
                    fAccess = System.IO.FileAccess.ReadWrite;
                    break;
            }
            // Likewise only Read limits sharing to readers; any other value lets other handles
            // read and write as well.
            switch (fileShare)
            {
                case (FileShare.Read):
                    fShare = System.IO.FileShare.Read;
                    break;
                default:
                    fShare = System.IO.FileShare.ReadWrite;
                    break;
            }
            // With mode Open a missing file throws FileNotFoundException, while Create makes the
            // file.
            fileStream = new FileStream(fileName, fMode, fAccess, fShare);
            // Returns this same handler so calls chain, e.g. Create(...).GetStream().
            return this;
        }

        public void Dispose()
        {
            fileStream.Dispose();
        }

        public void Flush()
        {
            fileStream.Flush();
        }

        public Stream GetStream()
        {
            // Hands back the held stream object itself, so closing it elsewhere closes this
            // handler's stream too.
            return fileStream;
        }
    }
}
