// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): an editor about to
// open in a cell.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }
}
