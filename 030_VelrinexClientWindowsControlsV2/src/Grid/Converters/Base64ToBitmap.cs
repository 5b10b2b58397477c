/*
 * Decodes a base64 text value into a WPF bitmap for data binding. ProvideValue returns the
 * instance itself, so the class can be used inline in XAML as a converter without declaring it as
 * a resource. Only the forward direction is supported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace Velrinex.Client.Windows.ControlsV2.Grid.Converters
{
    public class Base64ToBitmap : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both null and database null yield no image instead of reaching the decoder.
            if (value == null || value == DBNull.Value)
            {
                return null;
            }

            // create the source
            var source = new BitmapImage();

            source.BeginInit();
            // The value's string form is decoded, so text that is not valid base64 makes
            // FromBase64String throw a FormatException here.
            source.StreamSource = new MemoryStream(System.Convert.FromBase64String(value.ToString()));
            source.EndInit();
            return source;
        }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
