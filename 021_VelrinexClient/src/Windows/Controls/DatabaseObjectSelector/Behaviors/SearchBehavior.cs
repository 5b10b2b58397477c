/*
 * Filters a DevExpress tree list by a text search, using a per-row visibility flag kept in an
 * attached property on each row's state object. Init must run first: it stores the searched column
 * and the match delegate and hooks both view events. Before each layout refresh, a new string in
 * the column's auto-filter walks every node, asks the delegate about each, and flags matches and
 * their ancestors visible and all others hidden. The custom node filter then just reports that
 * stored flag as the node's visibility.
 */
namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector.Behaviors
{
    using DevExpress.Mvvm.UI.Interactivity;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using System.Windows;

    public class SearchBehavior : Behavior<TreeListView>
    {

        #region Fields

        /// <summary>
        /// Defaults to true, so a row whose state was never flagged stays visible.
        /// </summary>
        public static readonly DependencyProperty IsNodeVisibleProperty = DependencyProperty.RegisterAttached("IsNodeVisible", typeof(bool), typeof(SearchBehavior), new PropertyMetadata(true));

        private TreeListColumn column;
        private CheckNodeDelegate checkNodeDelegate;
        private string searchString = string.Empty;

        #endregion

        #region Methods

        public static bool GetIsNodeVisible(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsNodeVisibleProperty);
        }

        public static void SetIsNodeVisible(DependencyObject obj, bool value)
        {
            obj.SetValue(IsNodeVisibleProperty, value);
        }

        private void CheckNode(TreeListNode node, bool isVisible)
        {
            // The flag lives on the row state found by row handle, not on the bound data item.
            SetIsNodeVisible(AssociatedObject.GetRowState(node.RowHandle, true), isVisible);
        }

        private bool CheckVisibility(TreeListNode node)
        {
            return GetIsNodeVisible(AssociatedObject.GetRowState(node.RowHandle, true));
        }

        #endregion

        #region Properties

        private TreeListView View
        {
            get { return AssociatedObject; }
        }

        private TreeListControl Grid
        {
            get { return (TreeListControl)View.DataControl; }
        }

        private TreeListColumn Column
        {
            get { return column; }
            set { column = value; }
        }

        #endregion

        #region Methods

        public void Init(TreeListColumn column, CheckNodeDelegate checkNodeDelegate)
        {
            Column = column;

            // Removing before adding keeps a repeated Init call from subscribing the handlers
            // twice.
            View.CustomNodeFilter -= OnValidateNodeForFilterHandler;
            View.BeforeLayoutRefresh -= BeforeLayoutRefreshHandler;
            View.CustomNodeFilter += OnValidateNodeForFilterHandler;
            View.BeforeLayoutRefresh += BeforeLayoutRefreshHandler;

            this.checkNodeDelegate = checkNodeDelegate;
        }

        protected override void OnDetaching()
        {
            View.CustomNodeFilter -= OnValidateNodeForFilterHandler;
            View.BeforeLayoutRefresh -= BeforeLayoutRefreshHandler;

            base.OnDetaching();
        }

        void OnValidateNodeForFilterHandler(object sender, TreeListNodeFilterEventArgs e)
        {
            e.Visible = CheckVisibility(e.Node);
            // Marking the event handled makes the stored flag the final answer in place of the
            // default filtering.
            e.Handled = true;
        }

        void BeforeLayoutRefreshHandler(object sender, CancelRoutedEventArgs e)
        {
            // Non-string filter values leave all flags as they were.
            if (Column.AutoFilterValue != null && !(Column.AutoFilterValue is string))
                return;

            if (Column.AutoFilterValue == null)
            {
                // A cleared filter becomes an empty search string, which is still passed to the
                // delegate for every node.
                searchString = string.Empty;
            }
            else
            {
                // An unchanged text skips the walk; for example, two refreshes with "ab" in the
                // filter walk the tree only once.
                if (searchString == (string)Column.AutoFilterValue)
                    return;

                searchString = Column.AutoFilterValue.ToString();
            }

            var iterator = new TreeListNodeIterator(View.Nodes, true);

            while (iterator.MoveNext())
            {
                if (MatchesCriteria(iterator.Current))
                {
                    // A matching node makes all of its parents visible as well
                    CheckNode(iterator.Current, true);

                    // Ancestors flagged here stay visible only if a parent is visited before its
                    // children, since a later non-match would reset it to false.
                    var parent = iterator.Current.ParentNode;
                    while (parent != null)
                    {
                        CheckNode(parent, true);
                        parent = parent.ParentNode;
                    }
                }
                else
                {
                    CheckNode(iterator.Current, false);
                }
            }
        }

        #endregion

        #region Methods

        private bool MatchesCriteria(TreeListNode node)
        {
            // Nodes without content never match, so they show only when a descendant matches.
            if (node.Content == null)
                return false;

            return checkNodeDelegate(node, searchString);
        }

        #endregion

    }
}
