// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the arguments of a
// view's ShowFilterPopup event: the column whose filter drop-down opens and its combo box.
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class FilterPopupEventArgs : RoutedEventArgs
    {
        public FilterPopupEventArgs(ColumnBase column, ComboBoxEdit comboBoxEdit)
        {
            Column = column;
            ComboBoxEdit = comboBoxEdit;
        }

        public ColumnBase Column { get; }

        public ComboBoxEdit ComboBoxEdit { get; }
    }
}
