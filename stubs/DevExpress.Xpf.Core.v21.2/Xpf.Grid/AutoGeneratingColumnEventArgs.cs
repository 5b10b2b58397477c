// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the column the
// grid is about to make; the program may change or cancel it.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class AutoGeneratingColumnEventArgs : RoutedEventArgs
    {
        public AutoGeneratingColumnEventArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }

        public bool Cancel { get; set; }
    }
}
