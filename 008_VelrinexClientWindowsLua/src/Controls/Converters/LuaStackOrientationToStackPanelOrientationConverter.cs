/*
 * One-way WPF binding converter that turns a Lua stack orientation into a StackPanel orientation,
 * giving horizontal for anything it does not recognise.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls.Converters
{
    public class LuaStackOrientationToStackPanelOrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LuaStackOrientation orientation)
            {
                // Only Vertical maps to vertical; every other enum value becomes horizontal.
                if (orientation == LuaStackOrientation.Vertical)
                {
                    return Orientation.Vertical;
                }
                else
                {
                    return Orientation.Horizontal;
                }
            }
            else
            {
                // A null or non-enum binding value also gets horizontal, so the panel always
                // receives a valid orientation.
                return Orientation.Horizontal;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
