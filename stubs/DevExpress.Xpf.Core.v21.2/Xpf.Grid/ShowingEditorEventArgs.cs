// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a cell editor about to
// open; Cancel keeps it closed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// What the table view's and the tree view's editor-opening events share.
    /// </summary>
    public class ShowingEditorEventArgsBase : RoutedEventArgs
    {
        public int RowHandle { get; set; }

        public ColumnBase Column { get; set; }

        public object Value { get; set; }

        public bool Cancel { get; set; }
    }

    public class ShowingEditorEventArgs : ShowingEditorEventArgsBase
    {
    }
}
