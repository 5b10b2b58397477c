using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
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

        /// <summary>
        /// A picture of the element as it is drawn now, at its rendered size (used as the drag
        /// feedback of a dragged element).
        /// </summary>
        public static ImageSource ToImageSource(this FrameworkElement element)
        {
            var width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            var height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            return bitmap;
        }
    }
}
