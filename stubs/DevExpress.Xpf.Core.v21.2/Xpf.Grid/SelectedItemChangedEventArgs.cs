// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the old and new
// selected item of a grid.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object source, object oldItem, object newItem)
        {
            Source = source;
            OldItem = oldItem;
            NewItem = newItem;
        }

        public object OldItem { get; }

        public object NewItem { get; }
    }
}
