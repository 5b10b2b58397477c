/*
 * Turns a strength level into the label shown for it, either through a binding or by direct calls
 * to the static helper.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Velrinex.Client.Windows.Controls.Version_2.UserAccount.PasswordStrengthControl
{
    public class PasswordStrengthTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Casting requires the bound value to be a boxed int.
            return PasswordStrengthTextConverter.GetPasswordStrengthText((int)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        public static string GetPasswordStrengthText(int strength)
        {
            switch (strength)
            {
                // Level 1 means the password contains no digits, and it gets no label. Levels
                // outside 1 to 5 also get no label.
                case 1:
                    return string.Empty;
                case 2:
                    return "Terrible";
                case 3:
                    return "Weak";
                case 4:
                    return "Ok";
                case 5:
                    return "Good";
            }
            return string.Empty;
        }
    }
}
