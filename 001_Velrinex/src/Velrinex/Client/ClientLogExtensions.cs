using Common.Logging;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using ClientLog = Velrinex.Client.Common.Logging.Log;

namespace Velrinex.Client
{
    /// <summary>
    /// Logging calls on any source object, for the client's code: every namespace under
    /// Velrinex.Client sees them. They hand on to <see cref="ClientLog"/>; the ones given an
    /// exception hand it back, so callers can throw it. The flag asking to show a message is taken
    /// and not acted on: showing log lines on screen is the UI's business (VelrinexLog.ShowLogOnUi).
    /// </summary>
    public static class ClientLogExtensions
    {
        /// <summary>
        /// The logger of the source's type.
        /// </summary>
        public static ILog Log(this object o) => ClientLog.Scope(o);

        public static Exception Log(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Write(o, LogLevel.Info, message, ex, category, method);

        /// <summary>
        /// Writes one line at the given level for the given source and category.
        /// </summary>
        public static Exception Log(this object o, string category, LogLevel level, Exception ex, string message, [CallerMemberName] string method = null)
            => ClientLog.Write(o, level, message, ex, category, method);

        public static T Log<T>(this object o, T ex, string message = null, bool showMessage = false, LogLevel level = LogLevel.Error, string category = null, [CallerMemberName] string method = null) where T : Exception
            => ClientLog.Write(o, level, message, ex, category, method);

        public static T Log<T>(this object o, T ex, MethodBase source, bool showMessage, LogLevel level, string category) where T : Exception
            => ClientLog.Write(o, level, null, ex, category, source?.Name);

        public static T LogException<T>(this object o, T ex, string message = null, bool showMessage = false, LogLevel level = LogLevel.Error, string category = null, [CallerMemberName] string method = null) where T : Exception
            => ClientLog.Write(o, level, message, ex, category, method);

        public static Exception LogException(this object o, string message, Exception ex, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Write(o, LogLevel.Error, message, ex, category, method);

        /// <summary>
        /// Logs the exception as an error for the given source and hands it back.
        /// </summary>
        public static T LogError<T>(this object o, T ex, string message = null, [CallerMemberName] string method = null) where T : Exception
            => ClientLog.Error(o, ex, message, null, method);

        public static Exception LogError(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Error(o, message, ex, category, method);

        public static Exception LogWarning(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Warn(o, message, ex, category, method);

        public static Exception LogInfo(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Info(o, message, ex, category, method);

        public static Exception LogDebug(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Debug(o, message, ex, category, method);

        public static Exception DebugLog(this object o, string message, [CallerMemberName] string method = null)
            => ClientLog.Debug(o, message, null, null, method);

        public static Exception LogTrace(this object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null)
            => ClientLog.Trace(o, message, ex, category, method);

        /// <summary>
        /// Logs the message for the instance at the given level when the step did not succeed.
        /// </summary>
        public static void LogTrace(this object o, object instance, LogLevel level, Exception ex, bool success, string message, [CallerMemberName] string method = null)
        {
            if (!success)
            {
                ClientLog.Write(instance ?? o, level, message, ex, null, method);
            }
        }

        public static Exception Error(this object o, string message, Exception ex = null, [CallerMemberName] string method = null)
            => ClientLog.Error(o, message, ex, null, method);

        public static Exception Info(this object o, string message, Exception ex = null, [CallerMemberName] string method = null)
            => ClientLog.Info(o, message, ex, null, method);

        /// <summary>
        /// Logs a warning about a state the source did not expect.
        /// </summary>
        public static void NotifyWarning(this object o, string message, [CallerMemberName] string method = null)
            => ClientLog.Warn(o, message, null, null, method);

        /// <summary>
        /// Appends the values of the given object (an anonymous object as a rule) to the message.
        /// </summary>
        public static string WithData(this string message, object data) => $"{message} {data}";
    }
}
