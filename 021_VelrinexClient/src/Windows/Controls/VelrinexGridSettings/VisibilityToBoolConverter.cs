namespace Velrinex.Client.Windows.Controls.VelrinexGridSettings
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Translates Booleans to Visibilities.
    /// The Boolean <c>True</c> is translated as <see cref="Visibility.Visible"/>.
    /// The Boolean <c>False</c> is translated as <see cref="Visibility.Collapsed"/>
    /// </summary>
    public class VisibilityToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="Visibility"/> to a Boolean.
        /// </summary>
        /// <param name="value">The <see cref="Visibility"/> value to convert to a Boolean</param>
        /// <param name="targetType">The destination type</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">The current culture</param>
        /// <returns>A Boolean</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a Visibility, null included, counts as not visible.
            if (!(value is Visibility))
            {
                return false;
            }

            Visibility visibility = (Visibility)value;
            // Both Visible and Hidden give true; only Collapsed gives false.
            return visibility != Visibility.Collapsed;
        }

        /// <summary>
        /// Converts a Boolean to <see cref="Visibility"/>.
        /// </summary>
        /// <param name="value">The Boolean value to convert to <see cref="Visibility"/></param>
        /// <param name="targetType">The destination type</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">The current culture</param>
        /// <returns>A <see cref="Visibility"/> value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a bool, null included, falls back to Visible, so the element
            // stays shown.
            if (!(value is bool))
            {
                return Visibility.Visible;
            }

            bool boolVal = (bool)value;
            // False gives Collapsed rather than Hidden, so the element also gives up its layout
            // space.
            return boolVal ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
