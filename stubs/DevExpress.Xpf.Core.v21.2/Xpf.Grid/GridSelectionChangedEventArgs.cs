// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a change of the
// grid's selection.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }
}
