// Stand-in for the WPF control suite's dock layout manager (see DevExpress.Xpf.Docking.v21.2.csproj):
// a WPF control that keeps the layout tree (LayoutRoot and the float groups), the active item and
// the settings the callers make; its DockController moves items between the groups. Nothing is
// drawn and no hints or menus are shown.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : Control
    {
        private BaseLayoutItem activeDockItem;

        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        public bool AllowCustomization { get; set; } = true;

        public ClosingBehavior ClosingBehavior { get; set; }

        /// <summary>Actions applied to every context menu of the manager.</summary>
        public BarManagerActionCollection ContextMenuCustomizations { get; } = new BarManagerActionCollection();

        public FloatingDocumentContainer FloatingDocumentContainer { get; set; }

        public FloatingMode FloatingMode { get; set; }

        /// <summary>The outer group of the layout.</summary>
        public LayoutGroup LayoutRoot { get; set; }

        /// <summary>The groups that float in windows of their own.</summary>
        public ObservableCollection<FloatGroup> FloatGroups { get; } = new ObservableCollection<FloatGroup>();

        public DockController DockController { get; }

        /// <summary>The item that was activated last.</summary>
        public BaseLayoutItem ActiveDockItem
        {
            get => activeDockItem;
            set
            {
                if (ReferenceEquals(activeDockItem, value))
                    return;
                BaseLayoutItem oldItem = activeDockItem;
                activeDockItem = value;
                DockItemActivated?.Invoke(this, new DockItemActivatedEventArgs(value, oldItem));
            }
        }

        public event ShowingDockHintsEventHandler ShowingDockHints;

        public event ShowingMenuEventHandler ShowingMenu;

        public event DockItemActivatedEventHandler DockItemActivated;

        public event DockItemCancelEventHandler DockItemClosing;

        public event DockOperationStartingEventHandler DockOperationStarting;

        /// <summary>Every item of the layout tree and of the float groups, groups included.</summary>
        public BaseLayoutItem[] GetItems()
        {
            List<BaseLayoutItem> items = new List<BaseLayoutItem>();
            if (LayoutRoot != null)
                Collect(LayoutRoot, items);
            foreach (FloatGroup floatGroup in FloatGroups)
                Collect(floatGroup, items);
            return items.ToArray();
        }

        /// <summary>Raises ShowingDockHints for an item dragged over a target.</summary>
        public ShowingDockHintsEventArgs RaiseShowingDockHints(BaseLayoutItem draggingSource, BaseLayoutItem draggingTarget)
        {
            ShowingDockHintsEventArgs args = new ShowingDockHintsEventArgs(draggingSource, draggingTarget);
            ShowingDockHints?.Invoke(this, args);
            return args;
        }

        /// <summary>Raises ShowingMenu for a menu about to be shown.</summary>
        public ShowingMenuEventArgs RaiseShowingMenu(object menu)
        {
            ShowingMenuEventArgs args = new ShowingMenuEventArgs(menu);
            ShowingMenu?.Invoke(this, args);
            return args;
        }

        internal DocumentGroup FirstDocumentGroup()
        {
            return GetItems().OfType<DocumentGroup>().FirstOrDefault();
        }

        private static void Collect(LayoutGroup group, List<BaseLayoutItem> items)
        {
            items.Add(group);
            foreach (BaseLayoutItem item in group.Items)
            {
                if (item is LayoutGroup childGroup)
                    Collect(childGroup, items);
                else
                    items.Add(item);
            }
        }
    }
}
