/*
 * Common.Logging factory that hands out ConsoleColorOutLogger instances with this adapter's level,
 * timestamp and naming settings. The color switch can only be turned on through the six-argument
 * constructor.
 */
using Common.Logging;
using Common.Logging.Configuration;
using Common.Logging.Simple;

namespace Velrinex.Client.Windows.Logging.CommonLogging
{
    public class ConsoleColorOutLoggerFactoryAdapter : AbstractSimpleLoggerFactoryAdapter
    {
        /// <summary>
        /// Only the six-argument constructor sets this, so the default and property-based
        /// constructors produce loggers that never color.
        /// </summary>
        private readonly bool _useColor;

        public ConsoleColorOutLoggerFactoryAdapter() : base((NameValueCollection)null)
        { }

        public ConsoleColorOutLoggerFactoryAdapter(NameValueCollection properties) : base(properties)
        { }

        public ConsoleColorOutLoggerFactoryAdapter(LogLevel level, bool showDateTime, bool showLogName, bool showLevel, string dateTimeFormat) : base(level, showDateTime, showLogName, showLevel, dateTimeFormat)
        { }

        public ConsoleColorOutLoggerFactoryAdapter(LogLevel level, bool showDateTime, bool showLogName, bool showLevel, string dateTimeFormat, bool useColor) : this(level, showDateTime, showLogName, showLevel, dateTimeFormat)
        {
            _useColor = useColor;
        }

        protected override ILog CreateLogger(string name, LogLevel level, bool showLevel, bool showDateTime, bool showLogName, string dateTimeFormat)
        {
            // Every logger from one adapter shares the same color setting.
            return new ConsoleColorOutLogger(name, level, showLevel, showDateTime, showLogName, dateTimeFormat, _useColor);
        }
    }
}
