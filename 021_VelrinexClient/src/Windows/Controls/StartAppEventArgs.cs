using System;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Arguments of the button bar's StartApp event: the name of the application whose button was
    /// clicked (or that is started in code, e.g. "AppInfo").
    /// </summary>
    public class StartAppEventArgs : EventArgs
    {
        public StartAppEventArgs(string app)
        {
            App = app;
        }

        /// <summary>
        /// Name of the application to start.
        /// </summary>
        public string App { get; }
    }
}
