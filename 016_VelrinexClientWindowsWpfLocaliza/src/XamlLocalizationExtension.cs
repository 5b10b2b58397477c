using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Velrinex.Client.Common.Localization;

namespace Velrinex.Client.Windows.Wpf.Localization;

#region Delegates

/// <summary>
/// Delegate for resource retrieving. Implement your own callback method to retrieve localised contents.
/// </summary>
/// <param name="resxName">Resource name for the resource</param>
/// <param name="key">Resource key</param>
/// <param name="culture">Culture as requested by the callee.</param>
public delegate object GetResourceHandler(string resxName, string key, CultureInfo culture);
#endregion
