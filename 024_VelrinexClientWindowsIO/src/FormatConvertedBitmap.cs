/*
 * Wraps a WPF FormatConvertedBitmap behind IFormatConvertedBitmap and can produce a grayscale copy
 * of a user's picture. DestinationFormat, Source and the init members forward to the wrapped
 * bitmap, so they follow the WPF order: BeginInit, set Source and DestinationFormat, then EndInit.
 * GetUserImageGray needs Connector to be set, because it asks the connector for the user's image
 * before converting it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Logging.Utils;

namespace Velrinex.Client.Windows.IO
{
    public class FormatConvertedBitmap : IFormatConvertedBitmap
    {
        private readonly System.Windows.Media.Imaging.FormatConvertedBitmap _convertedBitmap;

        private IServerConnector _connector;

        public IServerConnector Connector
        {
            get => _connector;
            set => _connector = value;
        }

        public PixelFormat DestinationFormat
        {
            get => _convertedBitmap.DestinationFormat;
            set
            {
                _convertedBitmap.DestinationFormat = value;
            }
        }

        public BitmapSource Source
        {
            get => _convertedBitmap.Source;
            set => _convertedBitmap.Source = value;
        }

        public FormatConvertedBitmap()
        {
            _convertedBitmap = new();
        }

        public FormatConvertedBitmap(IServerConnector connector)
        {
            Connector = connector;
            _convertedBitmap = new();
        }

        public void BeginInit()
        {
            _convertedBitmap.BeginInit();
        }

        public void EndInit()
        {
            _convertedBitmap.EndInit();
        }

        public IFormatConvertedBitmap GetUserImageGray(string userGuid)
        {
            // The connector's image is cast to the desktop wrapper so that its inner BitmapImage
            // can serve as the conversion source. A null image returns null without any
            // conversion.
            BitmapImageDesktop? deskimage = (BitmapImageDesktop?)Connector.GetUserImage(userGuid);

            if (deskimage != null)
            {
                try
                {
                    // The result is a new wrapper that carries the same connector and leaves this
                    // instance unchanged. Failures during conversion are logged and become a null
                    // return, but errors thrown by GetUserImage itself are not caught here.
                    FormatConvertedBitmap fcb = new FormatConvertedBitmap();
                    fcb.Connector = Connector;
                    fcb.BeginInit();
                    fcb.Source = (BitmapImage)deskimage;
                    fcb.DestinationFormat = PixelFormats.Gray16;
                    fcb.EndInit();
                    return fcb;
                }
                catch (Exception ex)
                {
                    this.Log(ex, "GetUserImageGray failed");
                }
            }
            return null;
        }

        public static explicit operator System.Windows.Media.Imaging.FormatConvertedBitmap(FormatConvertedBitmap bitmap)
        {
            // A null wrapper converts to null instead of throwing.
            return bitmap?._convertedBitmap;
        }
    }
}
