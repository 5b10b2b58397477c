using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Helpers for controls shown on the desktop or in a window of their own.
    /// </summary>
    public static class DesktopHelper
    {
        /// <summary>
        /// Closes the window that hosts <paramref name="element"/> (a selection list opened in a
        /// window of its own); an element that sits in no window closes nothing.
        /// </summary>
        public static void CloseWindow(DependencyObject element)
        {
            Window.GetWindow(element)?.Close();
        }
    }
}
