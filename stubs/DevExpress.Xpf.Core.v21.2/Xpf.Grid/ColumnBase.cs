// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of a grid
// view, bound to one field of the rows. The stand-in keeps the column's settings; it draws nothing.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : FrameworkContentElement
    {
        public string FieldName { get; set; }
    }
}
