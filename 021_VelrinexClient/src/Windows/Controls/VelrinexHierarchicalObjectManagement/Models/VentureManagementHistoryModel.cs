/*
 * Holds one saved view state: the tree's root items, the control shown on the right side, the
 * selected tree item and the tree's search text. Every setter stores the value it is given and has
 * no other effect.
 */
using System.Collections.Generic;
using System.Windows;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models
{
    public class VentureManagementHistoryModel
    {
        private List<RecordTreeViewItemViewModel> _treeViewRootItems;
        private FrameworkElement _rightSideControl;
        private string _treeViewSearchText;

        /// <summary>
        /// Stores the list reference as given, so later changes to that list also show up in this
        /// saved state unless the caller passed a copy.
        /// </summary>
        public List<RecordTreeViewItemViewModel> TreeViewRootItems
        {
            get => _treeViewRootItems;
            set => _treeViewRootItems = value;
        }


        public FrameworkElement RightSideControl
        {
            get => _rightSideControl;
            set
            {
                // FrameworkElement has no == overload, so this compares references and only skips
                // storing the same instance again.
                if (_rightSideControl != value)
                {
                    _rightSideControl = value;
                }
            }
        }

        /// <summary>
        /// The tree item selected when the step was saved; a restore selects it again.
        /// </summary>
        public ISelectedTreeViewItem SelectedRecord { get; set; }

        public string TreeViewSearchText
        {
            get => _treeViewSearchText;
            set
            {
                if (_treeViewSearchText != value)
                {
                    _treeViewSearchText = value;
                }
            }
        }
    }
}
