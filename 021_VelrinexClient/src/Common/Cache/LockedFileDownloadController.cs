using System;
using System.IO;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.Cache
{
    /// <summary>
    /// A cached file that another process may hold open while it writes it: tells whether it is
    /// held and waits until it can be read.
    /// </summary>
    public class LockedFileDownloadController
    {
        private static readonly TimeSpan RetryInterval = TimeSpan.FromMilliseconds(200);

        private readonly string file;
        private readonly IServerConnector connector;

        public LockedFileDownloadController(string file, IServerConnector connector)
        {
            this.file = file;
            this.connector = connector;
        }

        /// <summary>
        /// Whether another process holds the file open so that it cannot be read now.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    return false;
                try
                {
                    using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        return false;
                }
                catch (IOException)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Waits until the file is no longer held, then reads it; null when there is no file.
        /// </summary>
        public async Task<string> WaitForLockOnFileAndRead()
        {
            while (IsLocked)
                await Task.Delay(RetryInterval);

            return string.IsNullOrEmpty(file) || !File.Exists(file) ? null : await File.ReadAllTextAsync(file);
        }
    }
}
