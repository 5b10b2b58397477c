// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row of the tree view that changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeEventArgs : RoutedEventArgs
    {
        public TreeListNode Node { get; set; }

        /// <summary>The data item of the row.</summary>
        public object Row => Node?.Content;
    }
}
