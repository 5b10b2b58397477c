/*
 * Carries the tree item whose context menu opened and the elements shown in that menu, as two
 * settable properties with no checks, so either may be null.
 */
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models
{
    public class ContextMenuOpenedEventArgs
    {
        private TreeViewItemViewModel       treeViewItem;
        private IEnumerable<object> contextMenuElements;

        public TreeViewItemViewModel TreeViewItem
        {
            get => treeViewItem;
            set => treeViewItem = value;
        }

        /// <summary>
        /// Typed as object, so the elements need not implement IContextMenuItem.
        /// </summary>
        public IEnumerable<object> ContextMenuElements
        {
            get => this.contextMenuElements;
            set => this.contextMenuElements = value;
        }
    }
}
