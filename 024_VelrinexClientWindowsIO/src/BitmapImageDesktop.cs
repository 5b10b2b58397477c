/*
 * Wraps a WPF BitmapImage behind the IBitmapImage interface, so shared client code can build and
 * decode images without referencing WPF types. The init members and StreamSource forward straight
 * to the wrapped image, so callers follow the BitmapImage order: BeginInit, set StreamSource,
 * EndInit, then optionally Freeze. ConvertImage decodes raw bytes or Base64 text into a new
 * wrapper. The explicit operator hands the inner BitmapImage back to WPF code.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Windows.IO
{
    [UsedByPlugins]
    public class BitmapImageDesktop : IBitmapImage
    {
        private readonly BitmapImage _bitmapImage;

        public BitmapImageDesktop()
        {
            _bitmapImage = new();
        }

        public BitmapImageDesktop(BitmapImage image)
        {
            _bitmapImage = image;
        }

        public void BeginInit()
        {
            _bitmapImage.BeginInit();
        }

        public IBitmapImage ConvertImage(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                // An empty byte array is rejected before decoding, and any value that is not a
                // byte array is read as Base64 text from its ToString result.
                if (value is byte[] byteArray && byteArray.Length == 0)
                {
                    return null;
                }

                byte[] imageData = value is byte[] bytes ? bytes : Convert.FromBase64String(value.ToString());
                if (imageData.Length == 0)
                {
                    return null;
                }

                BitmapImage image = new BitmapImage();
                // StreamSource is only honoured between BeginInit and EndInit, and invalid image
                // data shows up as an exception from this sequence rather than as a null return.
                image.BeginInit();
                image.StreamSource = new MemoryStream(imageData);
                image.EndInit();
                return new BitmapImageDesktop(image);
            }
            return null;
        }

        public void EndInit()
        {
            _bitmapImage.EndInit();
        }

        public void Freeze()
        {
            _bitmapImage.Freeze();
        }

        public Stream StreamSource
        {
            get
            {
                return _bitmapImage.StreamSource;
            }
            set
            {
                _bitmapImage.StreamSource = value;
            }
        }

        public static explicit operator BitmapImage(BitmapImageDesktop desktopImage)
        {
            return desktopImage._bitmapImage;
        }
    }
}
