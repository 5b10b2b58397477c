using System;
using System.Windows;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Handles an error a control caught: it is written to the log at the given level and
    /// category, and the message is shown to the user when asked for.
    /// </summary>
    public static class ErrorHandler
    {
        public static void Handle(object sender, Exception ex, string message, bool showMessage, global::Common.Logging.LogLevel level, string category)
        {
            Log.Write(sender, level, message, ex, category, null);
            if (showMessage)
                MessageBox.Show(message);
        }
    }
}
