// Stand-in for the WPF control suite's docking (see DevExpress.Xpf.Docking.v21.2.csproj): the data
// of the events a dock layout manager raises before it shows the dock hints of a dragged item and
// before it shows a menu, when an item is activated or about to close and when a dock operation
// starts. They keep what the handlers hide, disable or add.
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Layout.Core;

namespace DevExpress.Xpf.Docking.Base
{
    public delegate void ShowingDockHintsEventHandler(object sender, ShowingDockHintsEventArgs e);

    public class ShowingDockHintsEventArgs : EventArgs
    {
        private readonly HashSet<DockHint> hiddenHints = new HashSet<DockHint>();
        private readonly HashSet<DockHint> disabledHints = new HashSet<DockHint>();

        public ShowingDockHintsEventArgs(BaseLayoutItem draggingSource, BaseLayoutItem draggingTarget)
        {
            DraggingSource = draggingSource;
            DraggingTarget = draggingTarget;
        }

        /// <summary>The item that is dragged.</summary>
        public BaseLayoutItem DraggingSource { get; }

        /// <summary>The item the dragged item is over.</summary>
        public BaseLayoutItem DraggingTarget { get; }

        public void Hide(DockHint hint)
        {
            hiddenHints.Add(hint);
        }

        public void Disable(DockHint hint)
        {
            disabledHints.Add(hint);
        }

        public bool IsHidden(DockHint hint) => hiddenHints.Contains(hint);

        public bool IsDisabled(DockHint hint) => disabledHints.Contains(hint);
    }

    public delegate void ShowingMenuEventHandler(object sender, ShowingMenuEventArgs e);

    public class ShowingMenuEventArgs : EventArgs
    {
        public ShowingMenuEventArgs(object menu)
        {
            Menu = menu;
            ActionList = new BarManagerActionCollection();
        }

        /// <summary>The menu about to be shown.</summary>
        public object Menu { get; }

        /// <summary>The actions (items to add, items to remove) applied to the menu.</summary>
        public BarManagerActionCollection ActionList { get; }
    }

    public delegate void DockItemActivatedEventHandler(object sender, DockItemActivatedEventArgs e);

    public class DockItemActivatedEventArgs : EventArgs
    {
        public DockItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }

        public BaseLayoutItem OldItem { get; }
    }

    public delegate void DockItemCancelEventHandler(object sender, ItemCancelEventArgs e);

    /// <summary>Data of an item about to close; a handler sets Cancel to keep it open.</summary>
    public class ItemCancelEventArgs : EventArgs
    {
        public ItemCancelEventArgs(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }

        public bool Cancel { get; set; }
    }

    /// <summary>The kinds of moves a dock layout manager starts on an item.</summary>
    public enum DockOperation
    {
        Dock,
        Float,
        Restore,
        Resize,
        Move,
        Close,
        Hide
    }

    public delegate void DockOperationStartingEventHandler(object sender, DockOperationStartingEventArgs e);

    /// <summary>Data of a dock operation about to start on an item.</summary>
    public class DockOperationStartingEventArgs : EventArgs
    {
        public DockOperationStartingEventArgs(DockOperation dockOperation, BaseLayoutItem item, BaseLayoutItem dockTarget)
        {
            DockOperation = dockOperation;
            Item = item;
            DockTarget = dockTarget;
        }

        public DockOperation DockOperation { get; }

        public BaseLayoutItem Item { get; }

        /// <summary>The item the operation docks to (Dock only).</summary>
        public BaseLayoutItem DockTarget { get; }

        public bool Cancel { get; set; }
    }
}
