/*
 * Pairs a display text with a tree item and a callback, so choosing the menu entry runs that
 * callback against the tree item it was built for.
 */
using System;
using System.Windows;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models
{
    public class ContextMenuItemModel : IContextMenuItem
    {
        private string text;
        private readonly ITreeViewItemViewModel _treeViewItem;
        private readonly Action<ITreeViewItemViewModel>  _callback;

        public ContextMenuItemModel(Action<ITreeViewItemViewModel> callback, ITreeViewItemViewModel treeViewItem)
        {
            this._callback = callback;
            this._treeViewItem = treeViewItem;
        }
        
        public void Callback()
        {
            // The stored tree item is passed, not the menu entry itself; a null callback throws
            // here.
            _callback.Invoke(this.TreeViewItem);
        }

        public string Text
        {
            get => text;
            set => text = value;
        }

        /// <summary>
        /// Returns Text as the entry's label, which stays null until Text is set.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }

        public ITreeViewItemViewModel TreeViewItem => _treeViewItem;
    }
}
