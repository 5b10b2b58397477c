using System.Windows;

namespace Velrinex.Client.CommonControls
{
    /// <summary>
    /// Attached property that ties a desktop element (a label, a tile) to the database object it
    /// moves the user to. The labels clear it with an empty name when they are disposed.
    /// </summary>
    public static class Move2Control
    {
        public static readonly DependencyProperty ObjectNameProperty = DependencyProperty.RegisterAttached(
            "ObjectName", typeof(string), typeof(Move2Control), new PropertyMetadata(string.Empty));

        public static string GetObjectName(DependencyObject element)
        {
            return (string)element.GetValue(ObjectNameProperty);
        }

        public static void SetObjectName(DependencyObject element, string value)
        {
            element.SetValue(ObjectNameProperty, value);
        }
    }
}
