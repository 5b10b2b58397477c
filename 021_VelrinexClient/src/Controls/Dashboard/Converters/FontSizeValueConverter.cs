using System;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters;

/// <summary>
/// Static values to use as font sizes.
/// </summary>
public abstract class VelrinexFontSizes
{
	/// <summary>
	/// The font size for headers inside the dashboard tiles.
	/// </summary>
	public static readonly double DashboardTileHeader = 28;

	/// <summary>
	/// The font size for the dashboard tiles.
	/// </summary>
	public static readonly double DashboardTile = 13;

	/// <summary>
	/// The font size for the header.
	/// </summary>
	public static readonly double Header = 15;

	/// <summary>
	/// The font size for menu group headers.
	/// </summary>
	public static readonly double MenuGroupHeader = 15;

	/// <summary>
	/// The font size for normal content.
	/// </summary>
	public static readonly double Normal = 13;

}

/// <summary>
/// Converter to convert a size value to a font size double.
/// </summary>
public class FontSizeValueConverter : IValueConverter
{
	/// <summary>
	/// Converts the input string <paramref name="value"/> to a <see cref="double"/> representing the type of the referencing text.
	/// </summary>
	/// <param name="value">The input value.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The value as parameter.</param>
	/// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/>.</param>
	/// <returns></returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The local is named margin but holds the font size. Only the parameter is read; the bound
		// value is ignored.
		double margin;
		// The parameter must already be a boxed double. A XAML string such as "15", or a boxed
		// int, throws InvalidCastException on unboxing.
		if (parameter != null)
			margin = (double)parameter;
		else
			margin = VelrinexFontSizes.Normal;

		// The value is boxed as a double, so the target must be a double property such as
		// FontSize.
		return margin;
	}

	/// <summary>
	/// Not supported.
	/// </summary>
	/// <param name="value">The input string <see cref="double"/> in value.</param>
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
