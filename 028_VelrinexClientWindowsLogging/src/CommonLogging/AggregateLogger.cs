/*
 * Sends each log call to two shared static sinks, one for log4net and one for the console, so a
 * single Common.Logging logger feeds both outputs. Init must store both sinks before the first
 * write, because WriteInternal dereferences them without a check. The base class applies the level
 * filter and then calls WriteInternal. The LogDesktop rendering flag decides whether the formatted
 * text or the raw message reaches each sink.
 */
using System;

using Common.Logging;
using Common.Logging.Simple;

using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    public class AggregateLogger : AbstractSimpleLogger, ILogExtended
    {
        public static ICommonLoggingAggregate Log4NetLogger
            => _log4NetLogger;

        public static ICommonLoggingAggregate ConsoleOutLogger
            => _consoleOutLogger;

        private static ICommonLoggingAggregate _consoleOutLogger;
        private static ICommonLoggingAggregate _log4NetLogger;

        public AggregateLogger(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat) : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
        {
        }

        public static void Init(ICommonLoggingAggregate log4NetLogger, ICommonLoggingAggregate consoleOutLogger)
        {
            _log4NetLogger = log4NetLogger;
            _consoleOutLogger = consoleOutLogger;
        }

        protected override void WriteInternal(LogLevel level, object message, Exception e)
        {
            string messageString;
            // With the flag set, FormatOutput folds the exception into the rendered text, so both
            // sinks get a null exception, and the console sink gets the unformatted message.
            if (LogDesktop.UseCommonLoggingMessageRenderingOnly)
            {
                var stringBuilder = new System.Text.StringBuilder();
                FormatOutput(stringBuilder, level, message, e);

                var renderMessage = stringBuilder.ToString();

                _log4NetLogger.Write(level, renderMessage, null);
                _consoleOutLogger.Write(level, message, null);
            }
            else
            {
                // A null message throws here.
                messageString = message.ToString();

                _log4NetLogger.Write(level, messageString, e);
                _consoleOutLogger.Write(level, messageString, e);
            }
        }

        public bool IsLevelEnabled(LogLevel level)
        {
            return base.IsLevelEnabled(level);
        }
    }
}
