using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Ends the application from the user interface (the desktop's restart: the new instance is
    /// started first, then this one exits).
    /// </summary>
    public static class UiExceptionCatcher
    {
        /// <summary>
        /// Shuts the application down on its own thread.
        /// </summary>
        public static async Task ApplicationExit()
        {
            Application application = Application.Current;
            if (application == null)
                return;

            await application.Dispatcher.InvokeAsync(application.Shutdown);
        }
    }
}
