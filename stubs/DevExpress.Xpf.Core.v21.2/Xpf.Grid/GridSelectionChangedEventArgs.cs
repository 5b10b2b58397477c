// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the grid's
// selection changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {

    }
}
