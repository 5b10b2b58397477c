using System;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;

namespace Velrinex.Client.Common.Utils
{
    /// <summary>
    /// Abstract only to stop instances being made. All members are static.
    /// </summary>
    public abstract class ExceptionUtils
    {
        /// <summary>
        /// Build a message
        /// </summary>
        /// <param name="instance">This instance (invoked in GetTag)</param>
        /// <param name="msg">message</param>
        /// <param name="callerMemberName">method name</param>
        public static string BuildMessage(object instance, string msg, string callerMemberName)
        {
            // The tag comes from Log.GetTag. The format of the result depends on
            // BuildMessageWithTag.
            return BuildMessageWithTag(Log.GetTag(instance, callerMemberName), msg);
        }

        /// <summary>
        /// Build a message
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="callerMemberName">method name</param>
        public static string BuildMessage(Type type, string msg, string callerMemberName)
        {
            return BuildMessageWithTag(Log.GetTag(type, callerMemberName), msg);
        }

        /// <summary>
        /// Build a message
        /// </summary>
        /// <param name="className">class name</param>
        /// <param name="msg">message</param>
        /// <param name="callerMemberName">method name</param>
        public static string BuildMessage(string className, string msg, string callerMemberName)
        {
            return BuildMessageWithTag(Log.GetTag(className, callerMemberName), msg);
        }

        /// <summary>
        /// Build a message with tag
        /// </summary>
        /// <param name="tag">message tag</param>
        /// <param name="msg">message</param>
        public static string BuildMessageWithTag(string tag, string msg)
        {
            // When there is no message text, the last two characters of the tag are removed before
            // formatting. The tag must be non-null and at least two characters long, or Substring
            // throws. For example, the tag "ABCD" with a null message gives "AB:".
            if (string.IsNullOrWhiteSpace(msg))
            {
                var tagBackup = tag;
                tag = tagBackup.Substring(0, tagBackup.Length - 2);
            }

            // A null message is written as empty, so the result always ends with the colon and the
            // message text.
            return GeneralHelpers.Formatted("{0}:{1}", tag, msg ?? string.Empty);
        }
    }
}
