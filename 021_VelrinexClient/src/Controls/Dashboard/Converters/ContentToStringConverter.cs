/*
 * Turns a button's content into display text for a binding, stripping the RemovedText marker from
 * spinning-wheel buttons and from VelrinexButton content held in an AccessText. Any other value
 * falls back to its own ToString.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Velrinex.Client.Windows.Controls;


namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class ContentToStringConverter : IValueConverter
    {
        private const string RemovedText = "REMOVED_TEXT";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SpinningWheelButton p)
            {
                return p.Content.ToString().Replace(RemovedText, string.Empty, StringComparison.Ordinal);
            }
            if (value is VelrinexButton b)
            {
                var text = (b.Content as AccessText)?.Text.Replace(RemovedText, string.Empty, StringComparison.Ordinal);
                // When the content is not an AccessText, the expression above yields null, so the
                // content's ToString is returned with the marker left in.
                return text ?? b.Content.ToString();
            }
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
