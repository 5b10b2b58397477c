// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the row an event of the
// grid concerns.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; set; }

        public object Row { get; set; }
    }
}
