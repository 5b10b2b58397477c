using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Wpf.Localization;

public static class LocalizationExtensions
{
    /// <summary>
    /// Applies a localization map of comma-separated "Key@Caption" entries to the element and the
    /// content controls below it: a content control whose text content equals a key (ignoring
    /// case) shows the caption instead.
    /// </summary>
    public static void AddLocalization(this FrameworkElement element, string map)
    {
        var captions = map.Split(',')
            .Select(entry => entry.Split('@'))
            .Where(pair => pair.Length == 2)
            .ToDictionary(pair => pair[0], pair => pair[1], StringComparer.OrdinalIgnoreCase);
        Localize(element, captions);
    }

    private static void Localize(DependencyObject node, Dictionary<string, string> captions)
    {
        if (node is ContentControl control && control.Content is string text && captions.TryGetValue(text, out var caption))
            control.Content = caption;

        foreach (var child in LogicalTreeHelper.GetChildren(node).OfType<DependencyObject>())
            Localize(child, captions);
    }
}
