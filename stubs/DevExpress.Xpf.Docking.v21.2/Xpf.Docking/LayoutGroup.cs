// Stand-in for the WPF control suite's docking groups (see DevExpress.Xpf.Docking.v21.2.csproj): a
// layout group keeps its items in order and tells each item its group; a document group shows them
// as tabs, a float group in a window of its own. Nothing is drawn.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Docking
{
    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += OnItemsChanged;
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        public Orientation Orientation { get; set; }

        public TabContentCacheMode TabContentCacheMode { get; set; }

        /// <summary>Whether the group is removed when its last item is closed.</summary>
        public bool DestroyOnClosingChildren { get; set; } = true;

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (BaseLayoutItem item in e.OldItems)
                {
                    if (item.OwnerGroup == this)
                        item.OwnerGroup = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (BaseLayoutItem item in e.NewItems)
                    item.OwnerGroup = this;
            }
        }
    }

    /// <summary>A group that shows its documents as tabs.</summary>
    public class DocumentGroup : LayoutGroup
    {
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
    }

    /// <summary>A group that floats in a window of its own at FloatLocation with FloatSize.</summary>
    public class FloatGroup : LayoutGroup
    {
        public Point FloatLocation { get; set; }

        public Size FloatSize { get; set; }
    }

    /// <summary>Where a tab's close button shows.</summary>
    public enum ClosePageButtonShowMode
    {
        Default,
        InAllTabPageHeaders,
        InActiveTabPageHeader,
        InTabControlHeader,
        InAllTabPagesAndTabControlHeader,
        InActiveTabPageAndTabControlHeader,
        NoWhere
    }

    /// <summary>What closing a panel does.</summary>
    public enum ClosingBehavior
    {
        Default,
        HideToClosedPanelsCollection,
        ImmediatelyRemove
    }

    /// <summary>Where a floating document is kept.</summary>
    public enum FloatingDocumentContainer
    {
        Default,
        DocumentHost,
        FloatPanel
    }

    /// <summary>Whether float windows stay inside the manager's window or move over the desktop.</summary>
    public enum FloatingMode
    {
        Window,
        Desktop,
        Adorner
    }
}
