// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a column of the tree list.
namespace DevExpress.Xpf.Grid
{
    public class TreeListColumn : ColumnBase
    {
        /// <summary>The value typed into the column's filter row; null while none is typed.</summary>
        public object AutoFilterValue { get; set; }
    }
}
