// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): asks whether a row of the
// tree view is shown under the current filter; a handler sets Visible and Handled.
using System;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeFilterEventArgs : EventArgs
    {
        public TreeListNodeFilterEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }

        public bool Visible { get; set; } = true;

        public bool Handled { get; set; }
    }
}
