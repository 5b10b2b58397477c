// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the grid control's tree
// view: rows nested under their parent rows through KeyFieldName and ParentFieldName, or through the
// property ChildNodesPath of each row. It lays out no rows, so it raises neither CustomNodeFilter nor
// BeforeLayoutRefresh, and no check box of it changes.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public class TreeListView : DataViewBase
    {
        public string KeyFieldName { get; set; }

        public string ParentFieldName { get; set; }

        public TreeDerivationMode TreeDerivationMode { get; set; }

        public bool AllowRecursiveNodeChecking { get; set; }

        public bool AutoScrollOnSorting { get; set; }

        /// <summary>Whether rows may be dragged; the stand-in starts no drag, so DragRecordOver is not raised.</summary>
        public bool AllowDragDrop { get; set; }

        public event System.EventHandler<DragRecordOverEventArgs> DragRecordOver;

        public new event System.EventHandler<TreeListCellValueChangedEventArgs> CellValueChanged;

        public new event System.EventHandler<TreeListShowingEditorEventArgs> ShowingEditor;

        public event System.EventHandler<TreeListNodeValidationEventArgs> ValidateNode;

        public event System.EventHandler<TreeListNodeEventArgs> NodeChanged;

        public event System.EventHandler<TreeListNodeEventArgs> NodeCheckStateChanged;

        public event System.EventHandler<TreeListNodeFilterEventArgs> CustomNodeFilter;

        public event System.EventHandler<CancelRoutedEventArgs> BeforeLayoutRefresh;

        /// <summary>The name of the property of a row that holds its child rows (ChildNodesSelector).</summary>
        public string ChildNodesPath { get; set; }

        public bool ShowCheckboxes { get; set; }

        private readonly Dictionary<int, DependencyObject> rowStates = new Dictionary<int, DependencyObject>();

        /// <summary>
        /// The top rows of the tree, made from the items of the data control's ItemsSource; each
        /// row holds the rows that the item's ChildNodesPath property lists. Handles are given in
        /// order, each row before its children.
        /// </summary>
        public TreeListNodeCollection Nodes
        {
            get
            {
                var nodes = new TreeListNodeCollection();
                int handle = 0;
                AddNodes(nodes, DataControl?.ItemsSource as IEnumerable, null, ref handle);
                return nodes;
            }
        }

        /// <summary>
        /// The object that keeps the row's attached values, made on first request when
        /// createNewIfNotExist is set; null otherwise.
        /// </summary>
        public DependencyObject GetRowState(int rowHandle, bool createNewIfNotExist)
        {
            if (!rowStates.TryGetValue(rowHandle, out DependencyObject state) && createNewIfNotExist)
            {
                state = new DependencyObject();
                rowStates[rowHandle] = state;
            }
            return state;
        }

        private void AddNodes(TreeListNodeCollection target, IEnumerable items, TreeListNode parent, ref int handle)
        {
            if (items == null)
                return;
            foreach (object item in items)
            {
                var node = new TreeListNode { Content = item, ParentNode = parent, RowHandle = handle++ };
                target.Add(node);
                if (item != null && !string.IsNullOrEmpty(ChildNodesPath))
                    AddNodes(node.Nodes, item.GetType().GetProperty(ChildNodesPath)?.GetValue(item) as IEnumerable, node, ref handle);
            }
        }

        /// <summary>
        /// The stand-in lays out no rows, so the point hits no row or cell.
        /// </summary>
        public TreeListViewHitInfo CalcHitInfo(DependencyObject element)
        {
            return new TreeListViewHitInfo();
        }

        /// <summary>
        /// The stand-in lays out no rows, so no node stands under the mouse.
        /// </summary>
        public TreeListNode GetNodeByMouseEventArgs(MouseEventArgs e)
        {
            return null;
        }
    }
}
