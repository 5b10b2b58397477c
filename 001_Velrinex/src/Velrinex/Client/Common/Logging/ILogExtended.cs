/*
 * Extends Common.Logging's ILog so callers can ask whether a given LogLevel is enabled.
 */
using Common.Logging;

namespace Velrinex.Client.Common.Logging
{
    public interface ILogExtended : ILog
    {
        bool IsLevelEnabled(LogLevel level);
    }
}
