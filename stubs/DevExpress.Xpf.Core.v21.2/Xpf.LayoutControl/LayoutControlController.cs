// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the controller of a
// layout control. Its Selection holds the items the user has selected in customization mode and
// reports each change of them.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutControlController
    {
        public LayoutControlSelection Selection { get; } = new LayoutControlSelection();
    }

    public class LayoutControlSelection
    {
        public LayoutControlSelection()
        {
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
        }

        public ObservableCollection<FrameworkElement> SelectedItems { get; } = new ObservableCollection<FrameworkElement>();

        public event EventHandler<LayoutControlSelectionChangedEventArgs> SelectionChanged;

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, new LayoutControlSelectionChangedEventArgs());
        }
    }

    public class LayoutControlSelectionChangedEventArgs : EventArgs
    {
    }
}
