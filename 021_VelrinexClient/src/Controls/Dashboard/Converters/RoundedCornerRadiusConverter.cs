using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client.Controls.Dashboard.Converters;

/// <summary>
/// Converts a <see cref="double"/> value to a <see cref="CornerRadius"/> instance.
/// </summary>
public class RoundedCornerRadiusConverter : IValueConverter
{

	/// <summary>
	/// Converts the <see cref="double"/> input value to a <see cref="CornerRadius"/> instance.
	/// </summary>
	/// <param name="value">The <see cref="double"/> value.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The parameter to use.</param>
	/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use.</param>
	/// <returns></returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The settings value is read on every call, so a changed setting shows only when the
		// binding re-evaluates. All four corners get the same radius, and the bound value and
		// parameter are ignored.
		return new CornerRadius((int)LocalSettings.Instance.Settings.CornerRoundingRuntime, (int)LocalSettings.Instance.Settings.CornerRoundingRuntime, (int)LocalSettings.Instance.Settings.CornerRoundingRuntime, (int)LocalSettings.Instance.Settings.CornerRoundingRuntime);
	}

	/// <summary>
	/// Converts the <see langword="null"/> value back to a <see cref="double"/> instance.
	/// </summary>
	/// <param name="value">The <see langword="null"/> value.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The parameter to use.</param>
	/// <param name="culture">The <see cref="System.Globalization.CultureInfo"/> to use.</param>
	/// <returns>The <see cref="double"/> instance.</returns>
	/// <exception cref="System.NotImplementedException"></exception>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Only one-way bindings may use this converter; any write-back throws.
		throw new NotImplementedException();
	}
}
