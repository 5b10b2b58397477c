/*
 * Chooses the text brush for each strength level by resource key and pairs with the background
 * brush converter. Levels 3 and 5 use the white brush, and levels 1, 2 and 4 use the black brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount.PasswordStrengthControl
{
    public class PasswordStrengthForegroundBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Requires a boxed int. Values outside 1 to 5 fall through to the black brush below.
            var passwordStrength = (int)value;

            switch (passwordStrength)
            {
                case 1:
                    return Application.Current.Resources["BlackBrush"] as SolidColorBrush;
                case 2:
                    return Application.Current.Resources["BlackBrush"] as SolidColorBrush;
                case 3:
                    return Application.Current.Resources["WhiteBrush"] as SolidColorBrush;
                case 4:
                    return Application.Current.Resources["BlackBrush"] as SolidColorBrush;
                case 5:
                    return Application.Current.Resources["WhiteBrush"] as SolidColorBrush;
            }
            return Application.Current.Resources["BlackBrush"] as SolidColorBrush;
        }

        /// <summary>
        /// Only one-way bindings can use this converter, since the reverse direction throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
