/*
 * One-way WPF binding converter from the Lua vertical alignment to the WPF VerticalAlignment,
 * defaulting to the top.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls.Converters
{
    public class LuaVerticalAlignToVerticalAlignValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is LuaVerticalAlignment luaVerticalAlignment)
            {
                // The three named alignments map by name; any other enum value falls to Top. For
                // example, Center gives VerticalAlignment.Center.
                return luaVerticalAlignment switch
                {
                    LuaVerticalAlignment.Top => System.Windows.VerticalAlignment.Top,
                    LuaVerticalAlignment.Center => System.Windows.VerticalAlignment.Center,
                    LuaVerticalAlignment.Bottom => System.Windows.VerticalAlignment.Bottom,
                    _ => System.Windows.VerticalAlignment.Top
                };
            }
            else
            {
                // Null or a value of another type also yields Top, so the binding never gets an
                // unconvertible result.
                return System.Windows.VerticalAlignment.Top;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The Lua side is never written back from the view, so this throws.
            throw new NotSupportedException();
        }
    }
}
