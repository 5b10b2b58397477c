using System.Windows;
using System.Windows.Input;

namespace Velrinex.Client
{
    /// <summary>
    /// Sets the mouse cursor over the client's windows.
    /// </summary>
    internal static class CursorHelper
    {
        /// <summary>
        /// Gives the element and the application the default cursor again (ends a wait or hand
        /// cursor set before).
        /// </summary>
        internal static void Default(FrameworkElement element)
        {
            Mouse.OverrideCursor = null;
            element.Cursor = null;
        }
    }
}
