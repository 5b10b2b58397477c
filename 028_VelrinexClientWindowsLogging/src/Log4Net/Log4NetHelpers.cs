/*
 * Translates logging levels between Common.Logging and log4net in both directions as extension
 * methods. All, Trace, Debug, Info, Warn, Error and Fatal map one to one. Off and any other value
 * throw ArgumentOutOfRangeException instead of mapping, so callers must handle Off themselves.
 */
using System;
using Common.Logging;

namespace Velrinex.Client.Windows.Logging.Log4Net
{
    public static class Log4NetHelpers
    {
        public static log4net.Core.Level ToLog4Net(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.All:
                    return log4net.Core.Level.All;

                case LogLevel.Trace:
                    return log4net.Core.Level.Trace;

                case LogLevel.Debug:
                    return log4net.Core.Level.Debug;

                case LogLevel.Info:
                    return log4net.Core.Level.Info;

                case LogLevel.Warn:
                    return log4net.Core.Level.Warn;

                case LogLevel.Error:
                    return log4net.Core.Level.Error;

                case LogLevel.Fatal:
                    return log4net.Core.Level.Fatal;

                // Off is grouped with default, so LogLevel.Off.ToLog4Net() throws instead of
                // returning log4net's Off level.
                case LogLevel.Off:
                default:
                    throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, $"Unable to convert from {nameof(LogLevel)}.{logLevel} to {nameof(log4net.Core.Level)}.");
            }
        }

        public static LogLevel ToCommonLogging(this log4net.Core.Level logLevel)
        {
            // Compares against each known level in turn with Level's equality operator. Any level
            // not listed, such as Off or a custom log4net level, reaches the throw below.
            if (logLevel == log4net.Core.Level.All)
                return LogLevel.All;

            if (logLevel == log4net.Core.Level.Trace)
                return LogLevel.Trace;

            if (logLevel == log4net.Core.Level.Debug)
                return LogLevel.Debug;

            if (logLevel == log4net.Core.Level.Info)
                return LogLevel.Info;

            if (logLevel == log4net.Core.Level.Warn)
                return LogLevel.Warn;

            if (logLevel == log4net.Core.Level.Error)
                return LogLevel.Error;

            if (logLevel == log4net.Core.Level.Fatal)
                return LogLevel.Fatal;

            throw new ArgumentOutOfRangeException(nameof(logLevel), logLevel, $"Unable to convert from {nameof(log4net.Core.Level)}.{logLevel} to {nameof(LogLevel)}.");
        }
    }
}
