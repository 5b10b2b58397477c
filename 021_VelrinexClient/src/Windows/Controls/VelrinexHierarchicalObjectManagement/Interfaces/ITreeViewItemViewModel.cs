/*
 * Tree node view model with change notification, children, expansion and selection state, context
 * menu items and an asynchronous child refresh. Children holds the concrete TreeViewItemViewModel
 * type, and Parent is typed as RecordTreeViewItemViewModel rather than as this interface.
 */
using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces
{
    public interface ITreeViewItemViewModel : INotifyPropertyChanged
    {
        ObservableCollection<TreeViewItemViewModel> Children { get; }

        bool HasDummyChild { get; }

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }

        RecordTreeViewItemViewModel Parent { get; }

        IEnumerable<IContextMenuItem> GetContextMenuItems();

        Task RefreshChildren();
    }
}
