using System;
using System.Windows;
using System.Windows.Data;

namespace Velrinex.Client.Controls.Dashboard.Converters;

/// <summary>
/// Converter implementation that converts a <see cref="bool"/> flag that determines whether or not the parent control is focused to a <see cref="Thickness"/> value.
/// </summary>
public class RoundedCornerBorderThicknessConverter : IValueConverter
{
	/// <summary>
	/// Converts a <see cref="bool"/> value to a <see cref="Thickness"/> instance.
	/// </summary>
	/// <param name="value">The <see cref="bool"/> value.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The parameter to use.</param>
	/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use.</param>
	/// <returns>The <see cref="Thickness"/> value.</returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Every side is always 5, whatever the input. Neither the focus flag nor the parameter
		// changes the result.
		return new Thickness(5);
	}

	/// <summary>
	/// Converts a <see langword="null"/> value back to a <see cref="bool"/>.
	/// </summary>
	/// <param name="value">The <see cref="bool"/> value.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The parameter to use.</param>
	/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use.</param>
	/// <returns>The <see cref="Thickness"/> value.</returns>
	/// <exception cref="System.NotImplementedException"></exception>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Only one-way bindings may use this converter; any write-back throws.
		throw new NotImplementedException();
	}
}
