// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a new row whose values
// may be set.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class InitNewRowEventArgs : RoutedEventArgs
    {
        public int RowHandle { get; set; }
    }
}
