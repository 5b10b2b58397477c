/*
 * Writes log lines to the console and can tint each line by level, restoring the previous
 * foreground color afterwards. Write applies the level filter before WriteInternal. The LogDesktop
 * flag picks between printing the raw message text and the full formatted line.
 */
using System;
using System.Collections.Generic;

using Common.Logging;
using Common.Logging.Simple;

using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    public class ConsoleColorOutLogger : AbstractSimpleLogger, ICommonLoggingAggregate
    {
        /// <summary>
        /// Stays false when the six-argument constructor is used, so such loggers never color
        /// output.
        /// </summary>
        private readonly bool _useColor;

        /// <summary>
        /// Covers Fatal through Trace only, so a level outside the table, such as All or Off, falls
        /// to uncolored output.
        /// </summary>
        private static readonly Dictionary<LogLevel, ConsoleColor> ColorLookup = new Dictionary<LogLevel, ConsoleColor>
        {
            {LogLevel.Fatal, ConsoleColor.Red},
            {LogLevel.Error, ConsoleColor.Yellow},
            {LogLevel.Warn, ConsoleColor.Magenta},
            {LogLevel.Info, ConsoleColor.White},
            {LogLevel.Debug, ConsoleColor.Gray},
            {LogLevel.Trace, ConsoleColor.DarkGray}
        };

        public ConsoleColorOutLogger(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat) : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
        { }

        public ConsoleColorOutLogger(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat, bool useColor) : this(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
        {
            _useColor = useColor;
        }

        public void Write(LogLevel logLevel, object message, Exception exception)
        {
            // Messages below the configured level are dropped before any formatting work.
            if (IsLevelEnabled(logLevel)) WriteInternal(logLevel, message, exception);
        }

        public bool IsLevelEnabled(LogLevel level)
        {
            return base.IsLevelEnabled(level);
        }

        protected override void WriteInternal(LogLevel level, object message, Exception e)
        {
            string messageString;
            // With the flag set, only the message text is printed, with no header and no exception
            // text; otherwise FormatOutput adds the configured header fields and any exception.
            if (LogDesktop.UseCommonLoggingMessageRenderingOnly)
            {
                messageString = message.ToString();
            }
            else
            {
                var stringBuilder = new System.Text.StringBuilder();
                FormatOutput(stringBuilder, level, message, e);

                messageString = stringBuilder.ToString();
            }

            // For example, with color enabled an Error line prints in yellow and a Trace line in
            // dark gray.
            if (_useColor && ColorLookup.TryGetValue(level, out var consoleColor))
            {
                var originalColor = Console.ForegroundColor;
                // The finally block restores the color even if WriteLine throws, so later console
                // output is not left tinted.
                try
                {
                    Console.ForegroundColor = consoleColor;
                    Console.WriteLine(messageString);
                }
                finally
                {
                    Console.ForegroundColor = originalColor;
                }
            }
            else
            {
                Console.WriteLine(messageString);
            }
        }
    }
}
