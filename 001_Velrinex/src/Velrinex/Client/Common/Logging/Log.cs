using Common.Logging;
using System;
using System.Runtime.CompilerServices;
using ExceptionData;

namespace Velrinex.Client.Common.Logging
{
    /// <summary>
    /// Categories the callers pass to tell where a log line comes from.
    /// </summary>
    public static class LogSender
    {
        public const string TTLog = "TTLog";
    }

    public static class LoggingConstants
    {
        public const string LayoutLoggingCategory = "Layout";
    }

    /// <summary>
    /// Static entry point of the client's logging. The source (an instance, a type or a class
    /// name) picks the Common.Logging logger; the calling member and an optional category go
    /// into the line's tag. Methods given an exception hand it back, so callers can write
    /// <c>throw Log.Error(this, ex, "...")</c>.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Hands every later log line to the given adapter. The log path stays with the caller,
        /// which reads it through the delegate whenever it is needed.
        /// </summary>
        public static void Init(Func<string> logPath, ILoggerFactoryAdapter adapter)
        {
            LogManager.Adapter = adapter;
        }

        public static string GetTag(object instance, string callerMemberName)
        {
            return GetTag(SourceName(instance), callerMemberName);
        }

        public static string GetTag(Type type, string callerMemberName)
        {
            return GetTag(type?.Name, callerMemberName);
        }

        public static string GetTag(string className, string callerMemberName)
        {
            return string.IsNullOrEmpty(callerMemberName) ? className ?? string.Empty : $"{className}.{callerMemberName}";
        }

        public static Exception Trace(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Trace, message, ex, category, method);
        public static Exception Verbose(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Trace, message, ex, category, method);
        public static Exception Debug(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Debug, message, ex, category, method);
        public static Exception Info(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Info, message, ex, category, method);
        public static Exception Warn(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Warn, message, ex, category, method);
        public static Exception Error(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Error, message, ex, category, method);
        public static Exception Fatal(object o, string message, Exception ex = null, string category = null, [CallerMemberName] string method = null) => Write(o, LogLevel.Fatal, message, ex, category, method);

        public static T Debug<T>(object o, T ex, string message = null, string category = null, [CallerMemberName] string method = null) where T : Exception => Write(o, LogLevel.Debug, message, ex, category, method);
        public static T Info<T>(object o, T ex, string message = null, string category = null, [CallerMemberName] string method = null) where T : Exception => Write(o, LogLevel.Info, message, ex, category, method);
        public static T Warn<T>(object o, T ex, string message = null, string category = null, [CallerMemberName] string method = null) where T : Exception => Write(o, LogLevel.Warn, message, ex, category, method);
        public static T Error<T>(object o, T ex, string message = null, string category = null, [CallerMemberName] string method = null) where T : Exception => Write(o, LogLevel.Error, message, ex, category, method);
        public static T Fatal<T>(object o, T ex, string message = null, string category = null, [CallerMemberName] string method = null) where T : Exception => Write(o, LogLevel.Fatal, message, ex, category, method);
        public static Exception Exception(object o, string category, Exception ex, string message, [CallerMemberName] string method = null) => Write(o, LogLevel.Error, message, ex, category, method);

        public static Exception LogAtLevel(object o, string message, LogLevel level, Exception ex = null, [CallerMemberName] string method = null)
        {
            return Write(o, level, message, ex, null, method);
        }

        /// <summary>
        /// Writes one line at the given level and returns the exception passed in.
        /// </summary>
        public static T Write<T>(object o, LogLevel level, string message, T ex, string category, string method) where T : Exception
        {
            var logger = o is string name ? LogManager.GetLogger(name) : LogManager.GetLogger(o as Type ?? o?.GetType() ?? typeof(Log));
            var tag = GetTag(o, method);
            var text = string.IsNullOrEmpty(category) ? $"[{tag}] {message ?? ex?.Message}" : $"[{tag}|{category}] {message ?? ex?.Message}";
            switch (level)
            {
                case LogLevel.All:
                case LogLevel.Trace:
                    logger.Trace(text, ex);
                    break;
                case LogLevel.Debug:
                    logger.Debug(text, ex);
                    break;
                case LogLevel.Info:
                    logger.Info(text, ex);
                    break;
                case LogLevel.Warn:
                    logger.Warn(text, ex);
                    break;
                case LogLevel.Error:
                    logger.Error(text, ex);
                    break;
                case LogLevel.Fatal:
                    logger.Fatal(text, ex);
                    break;
            }

            return ex;
        }

        /// <summary>
        /// The logger of the given source (an instance or a type).
        /// </summary>
        public static ILog Scope(object o)
        {
            return LogManager.GetLogger(o as Type ?? o?.GetType() ?? typeof(Log));
        }

        private static string SourceName(object o)
        {
            return o as string ?? (o as Type ?? o?.GetType())?.Name;
        }
    }

    /// <summary>
    /// An exception made only to carry data into a log line.
    /// </summary>
    public class ForDataException : Exception
    {
        public ForDataException(object data) : base("Data")
        {
            if (data != null)
            {
                this.AddObjectProperties(data);
            }
        }
    }

    /// <summary>
    /// An exception made only to carry the current stack trace into a log line.
    /// </summary>
    public class ForStackTraceException : Exception
    {
        public ForStackTraceException() : base(Environment.StackTrace)
        {
        }
    }

    public static class LogExtensions
    {
        /// <summary>
        /// Logs the exception as fatal for the given source and hands it back.
        /// </summary>
        public static T Fatal<T>(this object o, T ex, [CallerMemberName] string method = null) where T : Exception
        {
            return Log.Fatal(o, ex, null, null, method);
        }

        /// <summary>
        /// Logs the message at debug level for the given source.
        /// </summary>
        public static void DebugLog(this object o, string message, [CallerMemberName] string method = null)
        {
            Log.Debug(o, message, null, null, method);
        }

        /// <summary>
        /// Logs the exception as an error for the given source and hands it back; it is never
        /// rethrown here, so suppressRethrow changes nothing.
        /// </summary>
        public static Exception LogError(this object o, Exception ex, string message = null, bool suppressRethrow = false, [CallerMemberName] string method = null)
        {
            return Log.Error(o, ex, message, null, method);
        }
    }
}

namespace Velrinex.Client.Common.Logging.Utils
{
    public static class ObjectLogExtensions
    {
        /// <summary>
        /// Logs the exception as an error for the given source and hands it back.
        /// </summary>
        public static T Log<T>(this object o, T ex, string message = null, [CallerMemberName] string method = null) where T : Exception
        {
            return Logging.Log.Error(o, ex, message, null, method);
        }

        /// <summary>
        /// Logs that the source reached a step (a number or a text), under the given tag, at
        /// debug level.
        /// </summary>
        public static void Log(this object o, string tag, object step, [CallerMemberName] string method = null)
        {
            Logging.Log.Debug(o, $"{tag} {step}", null, null, method);
        }

        /// <summary>
        /// Logs the exception at the given level and hands it back. The log tells no user, so
        /// show changes nothing.
        /// </summary>
        public static T Log<T>(this object o, T ex, string message, bool show, LogLevel level, [CallerMemberName] string method = null) where T : Exception
        {
            return Logging.Log.Write(o, level, message, ex, null, method);
        }
    }
}
