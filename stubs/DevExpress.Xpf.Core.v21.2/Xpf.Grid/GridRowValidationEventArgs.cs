// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row being
// checked before its values are kept; IsValid false refuses them.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridRowValidationEventArgs : RoutedEventArgs
    {
        public GridRowValidationEventArgs()
        {
            IsValid = true;
        }

        public int RowHandle { get; set; }

        public object Row { get; set; }

        public bool IsValid { get; set; }
    }
}
