using System;
using System.Windows;

namespace Velrinex.Client
{
    public partial class App : Application
    {
        /// <summary>
        /// Cleared by a log-off that closes the window on purpose.
        /// </summary>
        public static bool CheckRestart { get; set; } = true;

        /// <summary>
        /// Logs an error met by one of the program's helpers (converters, dialogs).
        /// </summary>
        public static void OnError(object sender, string message, Exception ex, string category)
        {
            sender.LogError(message, ex, category);
        }
    }
}
