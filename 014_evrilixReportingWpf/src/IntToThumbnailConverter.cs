/*
 * Combines two bound values, a viewer control and a page index, into that page's thumbnail from
 * the viewer. If the first value is not a ListLabelViewerControl, the result is null. The
 * conversion is one-way only.
 */
using System;
using System.Windows.Data;

namespace evrilix.Reporting.Wpf
{
    class IntToThumbnailConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var viewer = value[0] as ListLabelViewerControl;
            if (viewer == null)
            {
                return null;
            }
            // The second value must be a boxed int; any other type throws here.
            var pageIndex = (int)value[1];

            return viewer.GetThumbnail(pageIndex);            
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
