/*
 * Extends Common.Logging's ILog with a single Write call that takes the level, message and
 * exception together.
 */
using Common.Logging;
using System;

namespace Velrinex.Client.Common.Logging
{
    public interface ICommonLoggingAggregate : ILog
    {
        void Write(LogLevel logLevel, object message, Exception exception);
    }
}
