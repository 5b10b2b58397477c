using System;
using log4net.Appender;
using log4net.Core;

namespace Velrinex.Client.Windows.Logging.Log4Net
{
    /// <summary>
    /// Keeps the log events in memory like MemoryAppender and reports each new one, so the log
    /// viewer can show lines as they are written.
    /// </summary>
    public class MemoryAppenderWithEvents : MemoryAppender
    {
        public event Action<LoggingEvent> LogCreated;

        protected override void Append(LoggingEvent loggingEvent)
        {
            base.Append(loggingEvent);
            LogCreated?.Invoke(loggingEvent);
        }
    }
}
