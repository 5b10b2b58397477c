// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): options of how a grid's
// layout is saved and restored, set as attached properties on the grid's view. The stand-in keeps
// them; it restores no layout.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public static class GridSerializationOptions
    {
        /// <summary>Whether restoring a layout adds the columns that stand only in the layout.</summary>
        public static readonly DependencyProperty AddNewColumnsProperty = DependencyProperty.RegisterAttached(
            "AddNewColumns", typeof(bool), typeof(GridSerializationOptions), new PropertyMetadata(true));

        public static bool GetAddNewColumns(DependencyObject element)
        {
            return (bool)element.GetValue(AddNewColumnsProperty);
        }

        public static void SetAddNewColumns(DependencyObject element, bool value)
        {
            element.SetValue(AddNewColumnsProperty, value);
        }
    }
}
