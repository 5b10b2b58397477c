// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): walks the rows of a tree
// view, each row before the rows nested under it; with visibleOnly it goes only into expanded rows.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNodeIterator : IEnumerator<TreeListNode>
    {
        private readonly TreeListNodeCollection nodes;
        private readonly bool visibleOnly;
        private readonly Stack<TreeListNode> pending = new Stack<TreeListNode>();

        public TreeListNodeIterator(TreeListNodeCollection nodes, bool visibleOnly)
        {
            this.nodes = nodes;
            this.visibleOnly = visibleOnly;
            Reset();
        }

        public TreeListNode Current { get; private set; }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (pending.Count == 0)
            {
                Current = null;
                return false;
            }

            Current = pending.Pop();
            if (!visibleOnly || Current.IsExpanded)
                PushAll(Current.Nodes);
            return true;
        }

        public void Reset()
        {
            pending.Clear();
            Current = null;
            if (nodes != null)
                PushAll(nodes);
        }

        public void Dispose()
        {
        }

        private void PushAll(TreeListNodeCollection level)
        {
            for (int i = level.Count - 1; i >= 0; i--)
                pending.Push(level[i]);
        }
    }
}
