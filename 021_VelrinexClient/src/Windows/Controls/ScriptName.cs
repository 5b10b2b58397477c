using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The name under which a script finds an element (a grid, a column, a property notifier);
    /// an empty name takes the element out of the scripts' reach.
    /// </summary>
    public static class ScriptName
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.RegisterAttached("Name", typeof(string), typeof(ScriptName), new PropertyMetadata(string.Empty));

        public static string GetName(DependencyObject element) => (string)element.GetValue(NameProperty);

        public static void SetName(DependencyObject element, string value) => element.SetValue(NameProperty, value);
    }
}
