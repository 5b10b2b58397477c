/*
 * Converts a bound LuaColor value into a WPF SolidColorBrush through the ToSolidColorBrush
 * extension, for use in data bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Common.Utils;

namespace Velrinex.Client.Windows.Controls.Lua
{
	public class LuaColorToSolidColorBrushConverter : IValueConverter
	{
		public LuaColorToSolidColorBrushConverter()
		{
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is LuaColor)
			{
				// Yields null for a default LuaColor, since ToSolidColorBrush treats that value as
				// no colour.
				return ((LuaColor)value).ToSolidColorBrush();
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new UnimplementedException(this, null, "ConvertBack is not implemented.");
		}
	}
}
