// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a cell value to
// check before it is taken.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridCellValidationEventArgs : RoutedEventArgs
    {
        public bool IsValid { get; set; } = true;
    }
}
