// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a cell whose value
// was changed.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public int RowHandle { get; set; }

        public ColumnBase Column { get; set; }

        public object Value { get; set; }

        public object Row { get; set; }
    }
}
