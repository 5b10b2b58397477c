// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): a row of the tree view.
namespace DevExpress.Xpf.Grid
{
    public class TreeListNode
    {
        public TreeListNode()
        {
        }

        public TreeListNode(object content)
        {
            Content = content;
        }

        /// <summary>The data item the row shows.</summary>
        public object Content { get; set; }

        /// <summary>The state of the row's check box; null while undetermined.</summary>
        public bool? IsChecked { get; set; }

        /// <summary>The handle of the row: its place among all rows of the tree, parents before their children.</summary>
        public int RowHandle { get; set; }

        /// <summary>The row this row is nested under; null for a top row.</summary>
        public TreeListNode ParentNode { get; set; }

        /// <summary>The rows nested under this row.</summary>
        public TreeListNodeCollection Nodes { get; } = new TreeListNodeCollection();

        public bool IsExpanded { get; set; }
    }
}
