// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the grid control's tree
// view: rows nested under their parent rows through KeyFieldName and ParentFieldName.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid
{
    public class TreeListView : DataViewBase
    {
        public string KeyFieldName { get; set; }

        public string ParentFieldName { get; set; }

        public TreeDerivationMode TreeDerivationMode { get; set; }

        public bool AllowRecursiveNodeChecking { get; set; }

        public bool AutoScrollOnSorting { get; set; }

        public new event System.EventHandler<TreeListCellValueChangedEventArgs> CellValueChanged;

        public new event System.EventHandler<TreeListShowingEditorEventArgs> ShowingEditor;

        public event System.EventHandler<TreeListNodeValidationEventArgs> ValidateNode;

        public event System.EventHandler<TreeListNodeEventArgs> NodeChanged;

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
