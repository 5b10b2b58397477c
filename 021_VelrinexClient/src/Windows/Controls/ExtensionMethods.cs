using System;
using System.Windows;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Helpers that act on WPF elements from outside the element classes.
    /// </summary>
    public static class ExtensionMethods
    {
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, new Action(delegate { }));
        }
    }
}
