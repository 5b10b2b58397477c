using System;
using System.Collections.Generic;

using Common.Logging;
using Common.Logging.Simple;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.Logging.Log4Net;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    /// <summary>
    /// log4net sink of the AggregateLogger. Creating it configures log4net to write to the given
    /// log file and, when LogDesktop.AddMemoryAppender is set, to a MemoryAppenderWithEvents that
    /// the log viewer reads.
    /// </summary>
    public class Log4NetLogger : AbstractSimpleLogger, ICommonLoggingAggregate
    {
        private readonly log4net.ILog _log;

        public Log4NetLogger(string logDatei) : base("Log4Net", LogLevel.All, false, false, false, null)
        {
            var layout = new PatternLayout { ConversionPattern = "%date [%thread] %-5level - %message%newline%exception%exceptiondata" };
            layout.AddConverter("exceptiondata", typeof(ExceptionDataPlConverter));
            layout.ActivateOptions();

            var fileAppender = new RollingFileAppender { File = logDatei, AppendToFile = true, Layout = layout };
            fileAppender.ActivateOptions();
            var appenders = new List<IAppender> { fileAppender };

            if (LogDesktop.AddMemoryAppender)
            {
                var memoryAppender = new MemoryAppenderWithEvents { Layout = layout };
                memoryAppender.ActivateOptions();
                appenders.Add(memoryAppender);
            }

            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Log4NetLogger).Assembly), appenders.ToArray());
            _log = log4net.LogManager.GetLogger(typeof(Log4NetLogger));
        }

        public void Write(LogLevel logLevel, object message, Exception exception)
        {
            WriteInternal(logLevel, message, exception);
        }

        protected override void WriteInternal(LogLevel level, object message, Exception e)
        {
            _log.Logger.Log(typeof(Log4NetLogger), level.ToLog4Net(), message, e);
        }
    }
}
