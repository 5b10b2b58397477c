/*
 * Wraps a DevExpress DockLayoutManager as a tabbed document host. The constructor builds a
 * vertical root LayoutGroup holding one shared DocumentGroup, strips several built-in context-menu
 * entries and hooks three handlers: dock-hint filtering, menu extension and tab-order protection.
 * CreateNewTab adds panels to that group, or to a caller-supplied one, and marks locked panels
 * with the name "LayoutPanel", which the dock-hint handler checks during drags. The menu items
 * added by the menu handler act on SelectedTab through the manager's DockController, while Float
 * and Dock do the same for a panel passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Docking.VisualElements;
using DevExpress.Xpf.Layout.Core;
using Velrinex.Client.Windows.Basics;

namespace Velrinex.Client
{
    // ---------- Hint: Basic settings for use of DevExpress DockControl on project level ----------
    // LayoutGroup as outer item definition of the control is used, because it avoids that on popout (tear off) of document, the LayoutGroup is completely removed.

    public class DockControl
    {
        /// <summary>
        /// The shared tab group that CreateNewTab uses when no group is given; Visibility and
        /// ActivateDocumentGroup also act on it.
        /// </summary>
        private DocumentGroup documentsGroup;
        private readonly DockLayoutManager dockLayoutManager;

        /// <summary>
        /// True only while DockLayoutManager_CollectionFilterChanged's deferred reverse Move runs,
        /// so that the Move it causes is not reverted again.
        /// </summary>
        bool IgnoreRemoveItemsEvent = false;

        /// <summary>
        /// Every RemoveAction below removes the built-in context-menu item with that name, so the
        /// float, dock, hide and auto-hide entries are not offered; the custom entries are added in
        /// DockLayoutManager_ShowingFloatMenu.
        /// </summary>
        public DockControl()
        {
            dockLayoutManager = new DockLayoutManager();

            // Stop cell editing if the documentgroup (tabview) or any of its childs looses the focus accidently by external or internal event.
            FocusManager.SetIsFocusScope(dockLayoutManager, true);
            dockLayoutManager.AllowCustomization = false;
            dockLayoutManager.BorderBrush = Brushes.Transparent;
            dockLayoutManager.Background = Brushes.Transparent;
            dockLayoutManager.Padding = new Thickness(0);
            dockLayoutManager.ClosingBehavior = ClosingBehavior.ImmediatelyRemove;

            BarManagerActionCollection contextMenuActions = dockLayoutManager.ContextMenuCustomizations;
            RemoveAction removeActionFromBarManager = new RemoveAction();
            removeActionFromBarManager.ItemName = "miFloatToBarManager";
            contextMenuActions.Add(removeActionFromBarManager);

            RemoveAction RemoveFloatWindow = new RemoveAction();
            RemoveFloatWindow.ItemName = "miFloatWindow";
            contextMenuActions.Add(RemoveFloatWindow);

            RemoveAction RemoveDock = new RemoveAction();
            RemoveDock.ItemName = "miDock";
            contextMenuActions.Add(RemoveDock);

            RemoveAction RemoveFloat = new RemoveAction();
            RemoveFloat.ItemName = "miFloat";
            contextMenuActions.Add(RemoveFloat);

            RemoveAction HideAction = new RemoveAction();
            HideAction.ItemName = "miHidePanel";
            contextMenuActions.Add(HideAction);

            RemoveAction ShowAutoHideAction = new RemoveAction();
            ShowAutoHideAction.ItemName = "miAutoHidePanel";
            contextMenuActions.Add(ShowAutoHideAction);

            // Floating documents are hosted in their own windows on the desktop rather than inside
            // the main window; the Float method relies on this when it passes screen-derived
            // bounds.
            dockLayoutManager.FloatingDocumentContainer = FloatingDocumentContainer.DocumentHost;
            dockLayoutManager.FloatingMode = FloatingMode.Desktop;
            dockLayoutManager.ShowingDockHints += DockLayoutManager_ShowingDockHints;
            dockLayoutManager.ShowingMenu += DockLayoutManager_ShowingFloatMenu;
            LayoutGroup layoutGroup = new();
            layoutGroup.TabContentCacheMode = TabContentCacheMode.CacheAllTabs;
            dockLayoutManager.LayoutRoot = layoutGroup;
            layoutGroup.Orientation = System.Windows.Controls.Orientation.Vertical;

            documentsGroup = dockLayoutManager.DockController.AddDocumentGroup(DockType.Fill);
            documentsGroup.TabContentCacheMode = TabContentCacheMode.CacheAllTabs;
            documentsGroup.BorderBrush = Brushes.Transparent;
            documentsGroup.Background = Brushes.Transparent;
            documentsGroup.Padding = new Thickness(0);
            documentsGroup.Name = "DocumentsGroup";
            documentsGroup.ClosePageButtonShowMode = ClosePageButtonShowMode.InActiveTabPageHeader;
            documentsGroup.DestroyOnClosingChildren = false;
            // Every change to the tab list goes through this handler, which reverts moves of the
            // first two tabs.
            documentsGroup.Items.CollectionChanged += DockLayoutManager_CollectionFilterChanged;

            layoutGroup.Items.Add(documentsGroup);
        }

        /// <summary>
        /// The four side hints are hidden for every drag, so items can only be docked as tabs or
        /// into the center.
        /// </summary>
        private void DockLayoutManager_ShowingDockHints(object sender, ShowingDockHintsEventArgs e)
        {
            e.Hide(DockHint.SideBottom);
            e.Hide(DockHint.SideLeft);
            e.Hide(DockHint.SideRight);
            e.Hide(DockHint.SideTop);
            if (e.DraggingSource == null)
                return;
            // "LayoutPanel" is the name CreateNewTab gives to locked panels, so a dragged locked
            // panel cannot be dropped as a bottom tab.
            if (e.DraggingSource.Name == "LayoutPanel")
                e.Disable(DockHint.TabBottom);
        }

        private void DockLayoutManager_ShowingFloatMenu(object sender, ShowingMenuEventArgs e)
        {
            // Only item context menus are extended; other menu types keep their default content.
            if (!(e.Menu is ItemContextMenu))
                return;

            //Create custom Items.
            BarButtonItem tearOffItem = new BarButtonItem();
            tearOffItem.GlyphSize = GlyphSize.Default;
            tearOffItem.Content = DockMenuTexts.TearOff;
            tearOffItem.ItemClick += menuItemTearOff_ItemClick;

            BarButtonItem dockItem = new BarButtonItem();
            dockItem.GlyphSize = GlyphSize.Default;
            dockItem.Content = DockMenuTexts.Dock;
            dockItem.ItemClick += menuItemDock_ItemClick;

            BarButtonItem separateItem = new BarButtonItem();
            separateItem.GlyphSize = GlyphSize.Default;
            separateItem.Content = DockMenuTexts.Separate;
            separateItem.ItemClick += menuItemSeparate_ItemClick;

            // Adds a separator at link index 3 of the menu.
            InsertBarItemLinkAction customItemsAction = new InsertBarItemLinkAction();
            customItemsAction.ItemLink = new BarItemLinkSeparator();
            customItemsAction.ItemLinkIndex = 3;

            BarManagerActionCollection actions = e.ActionList;
            actions.Add(separateItem);
            actions.Add(dockItem);
            actions.Add(tearOffItem);
            actions.Add(customItemsAction);
        }

        /// <summary>
        /// Reverts a Move of one of the first two tabs once the current change has finished,
        /// moving the tab back from the new index to the old one. Only Move actions are handled;
        /// adds and removes pass through untouched.
        /// </summary>
        void DockLayoutManager_CollectionFilterChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IgnoreRemoveItemsEvent)
                return;

            if (e.Action != NotifyCollectionChangedAction.Move)
                return;
            // Only moves that start at index 0 or 1 are reverted; a tab moved from index 2 or
            // later stays in its new position.
            if (e.OldStartingIndex > 1)
                return;

            // The reversal is queued on the dispatcher so that the collection is not changed again
            // while it is still raising this event.
            dockLayoutManager.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Without the flag the reverse Move could ping-pong: moving a tab from 0 to 1
                // queues a move from 1 back to 0, and that event also has OldStartingIndex 1, so
                // it would queue another reversal.
                IgnoreRemoveItemsEvent = true;
                ((ObservableCollection<BaseLayoutItem>)sender).Move(e.NewStartingIndex, e.OldStartingIndex);
                IgnoreRemoveItemsEvent = false;
            }), null);
        }

        public DocumentPanel CreateNewTab(bool allowHide, bool bShowMenu, DocumentGroup docGroup, bool activateTab = true)
        {
            // A null docGroup falls back to the shared documentsGroup.
            DocumentPanel docBP = dockLayoutManager.DockController.AddDocumentPanel(docGroup ?? documentsGroup);

            // Hiding and floating start disabled; only the unlocked branch below turns hiding back
            // on.
            docBP.AllowHide = false;
            docBP.Caption = null;
            docBP.BorderBrush = Brushes.Transparent;
            docBP.Background = Brushes.Transparent;
            docBP.Padding = new Thickness(0);
            docBP.AllowFloat = false;
            docBP.Margin = new Thickness(5, 12, 5, 0);
            // The non-short-circuit OR locks the panel when allowHide is false or bShowMenu is
            // true. For example, allowHide true with bShowMenu false takes the else branch and
            // gets a context menu and pin button, while allowHide true with bShowMenu true is
            // still locked.
            if (!allowHide | bShowMenu)
            {
                // Control Menu settings.
                docBP.AllowClose = false;
                docBP.AllowContextMenu = false;
                docBP.AllowMove = false;
                docBP.AllowDrag = false;
                docBP.AllowDock = false;
                docBP.ShowCloseButton = false;
                docBP.ShowMaximizeButton = false;
                // This name is what DockLayoutManager_ShowingDockHints checks to disable the
                // bottom tab hint.
                docBP.Name = "LayoutPanel";
            }
            else
            {
                // Control Menu settings
                docBP.AllowContextMenu = true;
                docBP.AllowHide = true;
                docBP.ShowPinButton = true;
            }

            if (activateTab)
                dockLayoutManager.DockController.Activate(docBP);

            return docBP;
        }

        public DocumentPanel SelectedTab
        {
            get
            {
                // Returns null when no item is active or when the active item is not a
                // DocumentPanel, such as a group; the menu handlers pass this value on as it is.
                return dockLayoutManager?.ActiveDockItem as DocumentPanel;
            }
        }

        public Visibility Visibility
        {
            get
            {
                // Only the document group is hidden or shown; the manager and root layout group
                // keep their own visibility.
                return documentsGroup.Visibility;
            }
            set
            {
                documentsGroup.Visibility = value;
            }
        }

        public List<BaseLayoutItem> Items
        {
            get
            {
                if (dockLayoutManager == null)
                    return null;
                // Builds a new list on each call with only the DocumentPanel items from the
                // manager's item list.
                return dockLayoutManager.GetItems().Where(x => x is DocumentPanel).ToList();
            }
        }

        public int NumberOfTabs
        {
            get
            {
                if (dockLayoutManager == null)
                    return 0;
                // Counts by building the full Items list on each read.
                return Items.Count;
            }
        }
        public DockLayoutManager DockLayoutManager
        {
            get
            {
                return dockLayoutManager;
            }
        }

        private void menuItemTearOff_ItemClick(object sender, ItemClickEventArgs e)
        {
            DocumentPanel tab = SelectedTab;
            dockLayoutManager.DockController.Float(tab);
        }

        private void menuItemDock_ItemClick(object sender, ItemClickEventArgs e)
        {
            DocumentPanel tab = SelectedTab;
            dockLayoutManager.DockController.Dock(tab);
        }

        /// <summary>
        /// Docks the active tab first and then floats it.
        /// </summary>
        private void menuItemSeparate_ItemClick(object sender, ItemClickEventArgs e)
        {
            DocumentPanel tab = SelectedTab;
            dockLayoutManager.DockController.Dock(tab);
            dockLayoutManager.DockController.Float(tab);
        }

        /// <summary>
        /// Activates the shared documents group (the tab view) and returns it.
        /// </summary>
        public DocumentGroup ActivateDocumentGroup()
        {
            dockLayoutManager.DockController.Activate(documentsGroup);
            return documentsGroup;
        }

        public void Activate(DocumentPanel panel)
        {
            dockLayoutManager.DockController.Activate(panel);
        }

        /// <summary>
        /// The panel is collapsed while it is floated and made visible again afterwards, so it is
        /// not shown during the move.
        /// </summary>
        public FloatGroup Float(DocumentPanel panel, Window window)
        {
            panel.Visibility = Visibility.Collapsed;
            System.Windows.Point pt;
            // A maximized window's own corner is used, while any other window gets a 20-pixel
            // offset. For example, a normal window at Left 100 and Top 50 gives the screen point
            // (120, 70).
            if (window.WindowState == WindowState.Maximized)
                pt = new System.Windows.Point(window.Left, window.Top);
            else
                pt = new System.Windows.Point(window.Left + 20, window.Top + 20);
            // Converts the screen point into the manager's coordinates, which the float bounds
            // expect; the floated group takes the window's full width and height.
            pt = dockLayoutManager.PointFromScreen(pt);

            Size s = new Size(window.Width, window.Height);
            FloatGroup fg = dockLayoutManager.DockController.Float(panel, new Rect(pt, s));
            panel.Visibility = Visibility.Visible;
            return fg;
        }

        public void Dock(DocumentPanel panel, BaseLayoutItem target)
        {
            // Fill docks the panel into the target, for example as a tab of a document group,
            // rather than beside it.
            dockLayoutManager.DockController.Dock(panel, target, DockType.Fill);
        }
    }
}
