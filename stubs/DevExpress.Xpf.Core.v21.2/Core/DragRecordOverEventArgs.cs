// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the arguments of a
// record dragged over a grid or tree list; the handler may refuse the drop by setting Effects.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Where a dragged record would land relative to the record under the mouse.
    /// </summary>
    public enum DropPosition
    {
        Append,
        Inside,
        Before,
        After
    }

    public class DragRecordOverEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The dragged data.
        /// </summary>
        public object Data { get; set; }

        public DropPosition DropPosition { get; set; }

        public DragDropEffects Effects { get; set; }
    }
}
