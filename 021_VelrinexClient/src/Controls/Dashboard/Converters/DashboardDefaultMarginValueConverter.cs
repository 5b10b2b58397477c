using System;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters;

/// <summary>
/// Converts an input string to a <see cref="Thickness"/> representing the margin of the dashboard.
/// </summary>
public class DashboardDefaultMarginValueConverter : IValueConverter
{
	/// <summary>
	/// The margin to increase in every direction (besides the top side which usually already got the padding).
	/// </summary>
	public static int Margin => 6;

	/// <summary>
	/// Converts the input string <paramref name="value"/> to a <see cref="Thickness"/> representing the margin of the dashboard.
	/// </summary>
	/// <param name="value">The input - <see cref="string"/> instance.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The value as parameter.</param>
	/// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/>.</param>
	/// <returns></returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Only the parameter is read; the bound value is ignored.
		string valueString;
		int defaultTopMargin;
		if (parameter == null)
			valueString = null;
		else
			valueString = parameter.ToString();
		// A null parameter becomes an empty string, which then fails to parse and gives zero.
		valueString ??= "";
		
		
		// Parsing uses the current thread culture, not the culture argument. Decimal or unparsable
		// text gives zero.
		if (!int.TryParse(valueString, out defaultTopMargin))
			defaultTopMargin = 0;
		
		// The top offset is added at the top and taken back at the bottom, so the total height is
		// unchanged. For example, "20" gives (0, 20, 6, -20). Only the right side gets the fixed
		// Margin.
		return new Thickness(0, defaultTopMargin, Margin, -defaultTopMargin);
	}

	/// <summary>
	/// Converts the <see cref="Thickness"/> back into a string.
	/// </summary>
	/// <param name="value">The input <see cref="Thickness"/> which shall be converted back.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The value as parameter.</param>
	/// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/>.</param>
	/// <returns></returns>
	/// <exception cref="System.NotImplementedException"></exception>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
