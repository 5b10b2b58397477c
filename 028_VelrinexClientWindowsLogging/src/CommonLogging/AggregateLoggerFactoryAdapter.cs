/*
 * Builds AggregateLogger instances for Common.Logging, passing through unchanged the level,
 * timestamp and naming settings the base adapter holds. Every logger it creates writes to the same
 * static sinks that AggregateLogger.Init stores, so the logger name only affects formatting.
 */
using Common.Logging;
using Common.Logging.Configuration;
using Common.Logging.Simple;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    public class AggregateLoggerFactoryAdapter : AbstractSimpleLoggerFactoryAdapter
    {
        public AggregateLoggerFactoryAdapter() : base(null)
        { }

        public AggregateLoggerFactoryAdapter(LogLevel logLevel, bool showDateTime, bool showLogName, bool showLevel, string dateTimeFormat) : base(logLevel, showDateTime, showLogName, showLevel, dateTimeFormat)
        { }

        protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            return new AggregateLogger(name, level, showLevel, showDateTime, showLogName, dateTimeFormat);
        }
    }
}
