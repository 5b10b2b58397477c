using System.Collections.Generic;

namespace Velrinex.Client
{
    /// <summary>
    /// The temporary directories the client makes while it runs; the main window deletes the ones
    /// listed here when it closes (WindowClosing).
    /// </summary>
    public sealed class TemporaryDirectories
    {
        private TemporaryDirectories()
        {
        }

        public static TemporaryDirectories Instance { get; } = new TemporaryDirectories();

        /// <summary>
        /// The full paths of the directories to delete.
        /// </summary>
        public List<string> Paths { get; } = new List<string>();
    }
}
