using Common.Logging;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Logging.CommonLogging;

namespace Velrinex.Client.Windows.Logging
{
    public static class LogDesktop
    {
        public static readonly bool UseCommonLoggingMessageRenderingOnly;
        public static bool AddMemoryAppender = false;

        public static LogLevel LogLevel { get; private set; }

        public static LogLevel GetLogLevel()
        {
            return VelrinexDeskTopLogPath.GetLogLevel();
        }

        public static LogLevel GetDefaultLogLevel()
        {
            return LogLevel.Warn;
        }

        /// <summary>
        /// The path must be initialised first, because both the log level lookup and the log file
        /// name below are read from VelrinexDeskTopLogPath.
        /// </summary>
        public static void Initialize(string logRootPath = "", LogLevel? logLevel = null)
        {
            VelrinexDeskTopLogPath.Instance.Init(logRootPath);

            // An explicitly passed level always wins over the level read from
            // VelrinexDeskTopLogPath.
            LogLevel = logLevel ?? GetLogLevel();

            // Log einrichten auf Extended oder Log4Net

            var logDatei = VelrinexDeskTopLogPath.GetLogDatei();
            AggregateLogger.Init(new Log4NetLogger(logDatei), new ConsoleColorOutLogger("100", LogLevel, true, true, false, "30"));
            // The log path is passed as a delegate, so it is read when the adapter asks for it
            // rather than fixed here.
            Log.Init(() => VelrinexDeskTopLogPath.LogPath, new AggregateLoggerFactoryAdapter(LogLevel, true, false, true, "30"));
        }
    }
}
