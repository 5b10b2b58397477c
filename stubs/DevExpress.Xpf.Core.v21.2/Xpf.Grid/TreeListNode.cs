// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row of the tree view.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        /// <summary>The data item the row shows.</summary>
        public object Content { get; set; }

        /// <summary>The state of the row's check box; null while undetermined.</summary>
        public bool? IsChecked { get; set; }
    }
}
