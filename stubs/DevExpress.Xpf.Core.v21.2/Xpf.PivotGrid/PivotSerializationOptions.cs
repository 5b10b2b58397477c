// Stand-in for the WPF control suite's pivot grid (see DevExpress.Xpf.Core.v21.2.csproj): which parts of
// its layout a pivot grid writes when it saves it. Kept on the grid; the stand-in writes no layout.
using System.Windows;

namespace DevExpress.Xpf.PivotGrid
{
    public enum StoreLayoutMode
    {
        All
    }

    public static class PivotSerializationOptions
    {
        public static readonly DependencyProperty StoreLayoutModeProperty = DependencyProperty.RegisterAttached(
            "StoreLayoutMode", typeof(StoreLayoutMode), typeof(PivotSerializationOptions), new PropertyMetadata(StoreLayoutMode.All));

        public static void SetStoreLayoutMode(DependencyObject element, StoreLayoutMode value)
        {
            element.SetValue(StoreLayoutModeProperty, value);
        }

        public static StoreLayoutMode GetStoreLayoutMode(DependencyObject element)
        {
            return (StoreLayoutMode)element.GetValue(StoreLayoutModeProperty);
        }
    }
}
