/*
 * Maps the integer password strength from the view model to a background brush, looked up by key
 * in the application resources, so that a binding on Strength can colour the indicator. Strengths
 * 1 and 2 share the red brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount.PasswordStrengthControl
{
    public class PasswordStrengthBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a boxed int, or the cast throws.
            var passwordStrength = (int)value;

            switch (passwordStrength)
            {
                case 1:
                    return Application.Current.Resources["RedBrush"] as SolidColorBrush;

                case 2:
                    return Application.Current.Resources["RedBrush"] as SolidColorBrush;

                case 3:
                    return Application.Current.Resources["YellowBrush"] as SolidColorBrush;

                case 4:
                    return Application.Current.Resources["LightGreenBrush"] as SolidColorBrush;

                case 5:
                    return Application.Current.Resources["GreenBrush"] as SolidColorBrush;
            }
            // Any strength outside 1 to 5 falls back to the red brush. For example, a password
            // with five separate digit runs scores 6.
            return Application.Current.Resources["RedBrush"] as SolidColorBrush;
        }

        /// <summary>
        /// Bindings using this converter must be one-way, because the reverse direction throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
