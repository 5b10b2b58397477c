/*
 * Prints log lines to the console in the default color, one WriteLine per accepted call. Write
 * filters by the configured level. The LogDesktop flag then chooses between the bare message text
 * and the line that FormatOutput renders.
 */
using System;
using System.Text;

using Common.Logging;
using Common.Logging.Simple;

using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    public class ConsoleOutLogger : AbstractSimpleLogger, ICommonLoggingAggregate
    {
        private readonly bool _useColor;

        public ConsoleOutLogger(string logName, LogLevel logLevel, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat, bool useColor) : base(logName, logLevel, showLevel, showDateTime, showLogName, dateTimeFormat)
        {
            _useColor = useColor;
        }

        public void Write(LogLevel logLevel, object message, Exception exception)
        {
            // Entry point for ICommonLoggingAggregate callers, such as the aggregate logger, so a
            // level check applies here as well as at the caller.
            if (IsLevelEnabled(logLevel)) WriteInternal(logLevel, message, exception);
        }

        public bool IsLevelEnabled(LogLevel level)
        {
            return base.IsLevelEnabled(level);
        }

        protected override void WriteInternal(LogLevel level, object message, Exception e)
        {
            string renderMessage;
            // With the flag set, the exception is not printed and a null message throws on
            // ToString.
            if (LogDesktop.UseCommonLoggingMessageRenderingOnly)
            {
                renderMessage = message.ToString();
            }
            else
            {
                var stringBuilder = new StringBuilder();
                FormatOutput(stringBuilder, level, message, e);
                renderMessage = stringBuilder.ToString();
            }

            Console.WriteLine(renderMessage);
        }
    }
}
