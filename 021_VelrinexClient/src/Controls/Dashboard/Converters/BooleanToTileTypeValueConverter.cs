using System;
using System.Windows.Data;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Wrappers;

namespace Velrinex.Client.Controls.Dashboard.Converters;

/// <summary>
/// Converts <see cref="bool"/> instances to <see cref="TileType"/> instances.
/// </summary>
public class BooleanToTileTypeValueConverter : IValueConverter
{
	/// <summary>
	/// Converts the specified <paramref name="value"/> to a <see cref="TileType"/> instance.
	/// </summary>
	/// <param name="value">The <see cref="bool"/> that should be converted.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The value of the datatrigger parameter - returns true if the value of this parameter equals the value that should be returned, if <paramref name="value"/> is still <see langword="null"/>.</param>
	/// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/>.</param>
	/// <returns></returns>
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// The result is a boxed bool, not a TileType: true only when the bound wrapper's kind
		// equals the kind named by the parameter.
		TileType? type = null;
		// The parameter must be a string or null; any other type throws InvalidCastException. A
		// null parameter falls to the default branch.
		string paramString = (string) parameter;
		switch (paramString) {
			case "BarChart": type = TileType.BarChart; break;
			case "Dashboard": type = TileType.Dashboard; break;
			case "FunnelChart": type = TileType.FunnelChart; break;
			case "ActionButton": type = TileType.ActionButton; break;
			case "List": type = TileType.List; break;
			case "KPI": type = TileType.KPI; break;
			case "Report": type = TileType.Report; break;
			case "ObjectInfo": type = TileType.ObjectInfo; break;
			case "PieChart": type = TileType.PieChart; break;
			// An unknown or null parameter never matches, whatever the bound value is.
			default: return false;
		}

		// A null value gives false. A non-null value that is not a TileTypeWrapper throws.
		return value != null && ((TileTypeWrapper)value).Type == type;
	}

	/// <summary>
	/// Converts back the specified <paramref name="value"/>.
	/// </summary>
	/// <param name="value">The <see cref="bool"/> to convert back.</param>
	/// <param name="targetType">The type of the binding target property.</param>
	/// <param name="parameter">The value of the datatrigger parameter - returns true if the value of this parameter equals the value that should be returned, if <paramref name="value"/> is still <see langword="null"/>.</param>
	/// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/>.</param>
	/// <returns></returns>
	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Unchecking yields null rather than a wrapper, so the bound property is cleared. A value
		// that is not a bool throws.
		if (!(bool)value)
			return null;

		// A fresh wrapper is created on each call, so the bound property receives a new instance
		// rather than a shared one.
		string paramString = (string) parameter;
		switch (paramString) {
			case "BarChart": return new TileTypeWrapper() {Type = TileType.BarChart};
			case "Dashboard": return new TileTypeWrapper() {Type = TileType.Dashboard};
			case "FunnelChart": return new TileTypeWrapper() {Type = TileType.FunnelChart};
			case "ActionButton": return new TileTypeWrapper() {Type = TileType.ActionButton};
			case "List": return new TileTypeWrapper() {Type = TileType.List};
			case "KPI": return new TileTypeWrapper() {Type = TileType.KPI};
			case "Report": return new TileTypeWrapper() {Type = TileType.Report};
			case "ObjectInfo": return new TileTypeWrapper() {Type = TileType.ObjectInfo};
			case "PieChart": return new TileTypeWrapper() {Type = TileType.PieChart};
			// An unknown or null parameter maps back to BarChart, unlike Convert, which returns
			// false for it. So the round trip is not symmetric.
			default: return new TileTypeWrapper() {Type = TileType.BarChart};
		}
	}
}
