// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the expression editor made
// for a column's unbound expression.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class UnboundExpressionEditorEventArgs : RoutedEventArgs
    {
        public ColumnBase Column { get; set; }

        public object ExpressionEditorControl { get; set; }
    }

    public delegate void UnboundExpressionEditorEventHandler(object sender, UnboundExpressionEditorEventArgs e);
}
