using System.IO;
using Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Windows.Logging
{
    /// <summary>
    /// Where the desktop client writes its log. Init must run first; an empty root puts the log
    /// folder under the client's local application data.
    /// </summary>
    public sealed class VelrinexDeskTopLogPath
    {
        public static VelrinexDeskTopLogPath Instance { get; } = new VelrinexDeskTopLogPath();

        public static string LogPath { get; private set; }

        public void Init(string logRootPath)
        {
            LogPath = string.IsNullOrEmpty(logRootPath) ? DirectoryProvider.Instance.GetLocalAppdataPath("Logs") : logRootPath;
            Directory.CreateDirectory(LogPath);
        }

        public static string GetLogDatei()
        {
            return Path.Combine(LogPath, "VelrinexDesktop.log");
        }

        /// <summary>
        /// No level is configured anywhere, so the default level applies.
        /// </summary>
        public static LogLevel GetLogLevel()
        {
            return LogDesktop.GetDefaultLogLevel();
        }
    }
}
