/*
 * Extension helpers that turn a System.Drawing icon into a WPF ImageSource and map Common.Logging
 * levels to message box images and system icons. The mappings can be chained: LogLevel.Warn
 * becomes MessageBoxImage.Exclamation, then SystemIcons.Warning, then an ImageSource.
 */
using System.Drawing;

using System.Runtime.InteropServices;

using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Common.Logging;

namespace Velrinex.Client.Windows.Basics
{
    public static class IconUtils
    {
        #region Methods

        /// <summary>
        /// Frees the GDI bitmap handle made by GetHbitmap; SetLastError lets Win32Exception read
        /// the failure code.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static System.Windows.Media.ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            var bitmap = icon.ToBitmap();
            // GetHbitmap allocates an unmanaged GDI handle that the WPF copy below does not take
            // over, so it must be deleted afterwards or it leaks.
            var hBitmap = bitmap.GetHbitmap();

            var ret = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            // A failed delete throws with the last Win32 error instead of returning the image that
            // was already created.
            if (!DeleteObject(hBitmap))
            {
                throw new System.ComponentModel.Win32Exception();
            }

            return ret;
        }

        public static Icon ToIcon(this MessageBoxImage image)
        {
            Icon result;
            switch (image)
            {
                // Hand, Stop and Error share one enum value, so all three give the error icon;
                // Exclamation and Warning, and Asterisk and Information, are also aliases.
                case MessageBoxImage.Hand:
                    result = SystemIcons.Error;
                    break;
                case MessageBoxImage.Question:
                    result = SystemIcons.Question;
                    break;
                case MessageBoxImage.Exclamation:
                    result = SystemIcons.Warning;
                    break;
                case MessageBoxImage.Asterisk:
                    result = SystemIcons.Information;
                    break;
                // None gives null, so callers must handle a missing icon.
                default:
                    result = null;
                    break;
            }
            return result;
        }

        public static MessageBoxImage ToMessageBoxImage(this LogLevel level)
        {
            MessageBoxImage result;
            switch (level)
            {
                case LogLevel.Info:
                    result = MessageBoxImage.Information;
                    break;
                case LogLevel.Warn:
                    result = MessageBoxImage.Exclamation;
                    break;
                // Stop and Hand have the same underlying value, so Error and Fatal give the same
                // image.
                case LogLevel.Error:
                    result = MessageBoxImage.Stop;
                    break;
                case LogLevel.Fatal:
                    result = MessageBoxImage.Hand;
                    break;
                case LogLevel.All:
                case LogLevel.Trace:
                case LogLevel.Debug:
                case LogLevel.Off:
                default:
                    result = MessageBoxImage.None;
                    break;
            }
            return result;
        }
        #endregion
    }
}
