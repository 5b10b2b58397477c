/*
 * Writes messages at five severity levels to one shared logger, tagging each message with a fixed
 * prefix.
 */
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.Lua
{
    public class LuaLogger : ILuaLogger
    {
        /// <summary>
        /// The prefix is joined to the message with a single space, so Info("started") logs "[LUA]
        /// started".
        /// </summary>
        public const string LUALogPrefix = "[LUA]";

        /// <summary>
        /// One static logger, named after the LuaLogger type, is shared by every instance of this
        /// class.
        /// </summary>
        private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(LuaLogger));

        public void Debug(string message)
        {
            Logger.Debug(LUALogPrefix + " " + message);
        }

        public void Error(string message)
        {
            Logger.Error(LUALogPrefix + " " + message);
        }

        public void Fatal(string message)
        {
            Logger.Fatal(LUALogPrefix + " " + message);
        }

        public void Info(string message)
        {
            Logger.Info(LUALogPrefix + " " + message);
        }

        public void Warn(string message)
        {
            Logger.Warn(LUALogPrefix + " " + message);
        }
    }
}
