namespace Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Controls.Dashboard.Extensions;
    using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Interfaces;
    using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.Models;
    using Velrinex.Client.Windows.Controls.VelrinexHierarchicalObjectManagement.ViewModels;
    using Velrinex.Database;

    /// <summary>
    /// Interaction logic for HierarchicalTreeView.xaml
    /// </summary>
    public partial class HierarchicalTreeView : UserControl
    {
        #region Fields

        /// <summary>
        /// Dependency Property for connection.
        /// </summary>
        private static readonly DependencyProperty ConnectorProperty =
            DependencyProperty.Register(
                "Connector",
                typeof(ServerConnector),
                typeof(HierarchicalTreeView));

        /// <summary>
        /// Dependency Property for the selected database object name.
        /// </summary>
        private static readonly DependencyProperty DatabaseObjectNameProperty =
            DependencyProperty.Register(
                "DatabaseObjectName",
                typeof(string),
                typeof(HierarchicalTreeView),
                new PropertyMetadata(DatabaseObjectNameChanged));

        /// <summary>
        /// Dependency Property for the search field.
        /// </summary>
        private static readonly DependencyProperty SearchFieldProperty =
            DependencyProperty.Register(
                "SearchField",
                typeof(string),
                typeof(HierarchicalTreeView),
                new PropertyMetadata(SearchFieldChanged));

        /// <summary>
        /// Dependency Property for the selected tree view item.
        /// </summary>
        private static readonly DependencyProperty SelectedRecordProperty = DependencyProperty.Register(
            "SelectedRecord",
            typeof(ISelectedTreeViewItem),
            typeof(HierarchicalTreeView));

        /// <summary>
        /// Dependency Property for the tree view items.
        /// </summary>
        private static readonly DependencyProperty TreeViewRootItemsProperty = DependencyProperty.Register(
            "TreeViewRootItems",
            typeof(ObservableCollection<RecordTreeViewItemViewModel>),
            typeof(HierarchicalTreeView));

        /// <summary>
        /// The list of context menu elements, exposed through ContextMenuElements.
        /// </summary>
        private static readonly DependencyProperty ContextMenuElementsProperty = DependencyProperty.Register(
            "ContextMenuElements",
            typeof(List<object>),
            typeof(HierarchicalTreeView));

        /// <summary>
        /// The context menu item selected in the current element's context menu.
        /// </summary>
        private static readonly DependencyProperty SelectedContextMenuItemProperty = DependencyProperty.Register(
            "SelectedContextMenuItem",
            typeof(object),
            typeof(HierarchicalTreeView),
            new PropertyMetadata(SelectedContextMenuItemChanged));

        /// <summary>
        /// The list of items on the current level.
        /// </summary>
        private List<RecordTreeViewItemViewModel> actualTreeViewItems;

        #endregion
        /// <summary>
        /// The event to add a new detail record to the grid.
        /// </summary>
        public event NewDetailRecordEventHandler AddNewDetailRecord;

        #region Properties

        /// <summary>
        /// The context menu item selected in the current element's context menu.
        /// </summary>
        public object SelectedContextMenuItem
        {
            get
            {
                return this.GetValue(SelectedContextMenuItemProperty);
            }

            set
            {
                this.SetValue(SelectedContextMenuItemProperty, value);
            }
        }

        /// <summary>
        /// Get or set the selected tree view item.
        /// </summary>
        public ISelectedTreeViewItem SelectedRecord
        {
            get
            {
                return (ISelectedTreeViewItem)this.GetValue(SelectedRecordProperty);
            }

            set
            {
                this.SetValue(SelectedRecordProperty, value);
            }
        }

        /// <summary>
        /// Get or set the tree view items.
        /// </summary>
        public ObservableCollection<RecordTreeViewItemViewModel> TreeViewRootItems
        {
            get
            {
                return (ObservableCollection<RecordTreeViewItemViewModel>)this.GetValue(TreeViewRootItemsProperty);
            }

            set
            {
                this.SetValue(TreeViewRootItemsProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the search field.
        /// </summary>
        public string SearchField
        {
            get
            {
                return (string)this.GetValue(SearchFieldProperty);
            }

            set
            {
                this.SetValue(SearchFieldProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the server connector.
        /// </summary>
        public IServerConnector Connector
        {
            get
            {
                return (ServerConnector)this.GetValue(ConnectorProperty);
            }

            set
            {
                this.SetValue(ConnectorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the selected database object.
        /// </summary>
        public string DatabaseObjectName
        {
            get
            {
                return (string)this.GetValue(DatabaseObjectNameProperty);
            }

            set
            {
                this.SetValue(DatabaseObjectNameProperty, value);
            }
        }

        /// <summary>
        /// Gets the context menu elements.
        /// </summary>
        public List<object> ContextMenuElements
        {
            get
            {
                return (List<object>)this.GetValue(ContextMenuElementsProperty);
            }

            set
            {
                this.SetValue(ContextMenuElementsProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalTreeView"/> class.
        /// </summary>
        public HierarchicalTreeView()
        {
            this.InitializeComponent();
            // Each instance gets its own collection because the property is registered without a
            // default value.
            this.TreeViewRootItems = new ObservableCollection<RecordTreeViewItemViewModel>();
            // The data context is set on the inner grid, so the UserControl keeps the data context
            // inherited from its parent while the tree binds to this control.
            this.GridLayout.DataContext = this;
        }

        /// <summary>
        /// Reload the data for the current tree view.
        /// </summary>
        private async void DatabaseObjectNameChanged()
        {
            try
            {
                // Nothing loads while Connector is null. Setting Connector later does not start a
                // load, because that property has no change callback.
                if (this.Connector != null)
                {
                    // A null parent guid loads the root level.
                    await this.LoadChildrenAsync(null);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Error when loading the tree view items.");
            }
        }

        /// <summary>
        /// On double click, set the selected record.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event.</param>
        private void OnTreeViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeView treeView = sender as TreeView;

            if (treeView == null)
            {
                return;
            }

            // Record items and child-object items produce different selection models; any other
            // selection leaves SelectedRecord unchanged.
            if (treeView.SelectedItem is RecordTreeViewItemViewModel element)
            {
                this.SelectedRecord = new SelectedRecordModel()
                {
                    Guid = element.Guid,
                    Display = element.Name,
                    SelectedDatabaseName = element.DatabaseObjectName
                };
            }
            else if (treeView.SelectedItem is ChildObjectTreeViewItemViewModel childObject)
            {
                this.SelectedRecord = new SelectedChildObjectModel()
                {
                    ParentGuid = childObject.ParentGuid,
                    Display = childObject.Caption,
                    ParentFieldName = childObject.ParentFieldName,
                    SelectedDatabaseName = childObject.DatabaseObjectName
                };
            }
        }

        /// <summary>
        /// Refresh the actual tree view item.
        /// </summary>
        public async Task RefreshActualTreeViewItem()
        {
            RecordTreeViewItemViewModel element = this.TrvMainTreeView.SelectedItem as RecordTreeViewItemViewModel;

            // Only record items reload their children; other selections are ignored.
            if (element != null)
            {
                await element.RefreshChildren();
            }
        }

        /// <summary>
        /// Gets the tree view item from item list by guid.
        /// </summary>
        /// <param name="items">The item list.</param>
        /// <param name="guid">The guid.</param>
        /// <returns>The corresponding <see cref="ITreeViewItemViewModel"/>.</returns>
        private ITreeViewItemViewModel GetItemByGuid(IEnumerable<ITreeViewItemViewModel> items, Func<RecordTreeViewItemViewModel, bool> guid)
        {
            // Materialise the sequence once so the search below does not enumerate it twice; a
            // list is reused as it is.
            IList<ITreeViewItemViewModel> itemsList = items as IList<ITreeViewItemViewModel> ?? items.ToList();

            ITreeViewItemViewModel result = itemsList.OfType<RecordTreeViewItemViewModel>().FirstOrDefault(guid);
            if (result != null)
            {
                return result;
            }

            // FirstOrDefault is used only to stop at the first subtree that yields a match, and
            // the match is captured through the assignment to result. The search is depth-first,
            // so the first hit in tree order wins. Null is returned when no level matches.
            itemsList.Where(x => x.Children != null && x.Children.Count > 0)
                .FirstOrDefault(x => (result = this.GetItemByGuid(x.Children, guid)) != null);
            return result;
        }

        /// <summary>
        /// Deletes the selected item.
        /// </summary>
        /// <param name="obj">The item.</param>
        private async void Delete(ITreeViewItemViewModel obj)
        {
            try
            {
                RecordTreeViewItemViewModel element = obj as RecordTreeViewItemViewModel;

                if (element != null)
                {
                    await element.Delete(obj);
                    // Reload the level that held the deleted record. A root record has no parent,
                    // so the null guid reloads the whole root list.
                    await this.LoadChildrenAsync(element.Parent?.Guid);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Delete");
            }
        }

        /// <summary>
        /// Opens the parent record / grid of the selected item.
        /// </summary>
        /// <param name="obj">The selected item.</param>
        private async void OpenParent(ITreeViewItemViewModel obj)
        {
            await this.OpenParentAsync(obj);
        }

        /// <summary>
        /// Opens a new respective record / grid with actual item.
        /// </summary>
        /// <param name="obj">The item.</param>
        private async void OpenRecord(ITreeViewItemViewModel obj)
        {
            await this.OpenRecordAsync(obj);
        }

        /// <summary>
        /// Opens the record or child object in a new detail grid.
        /// </summary>
        /// <param name="obj">The tree view item.</param>
        /// <returns>Nothing.</returns>
        private async Task OpenRecordAsync(ITreeViewItemViewModel obj)
        {
            if (this.AddNewDetailRecord != null)
            {
                RecordTreeViewItemViewModel element = obj as RecordTreeViewItemViewModel;

                if (element != null)
                {
                    cFieldNames fieldNames = new cFieldNames();
                    cFields fieldsToLoad = await this.Connector.GetObjectFields(element.DatabaseObjectName, false);
                    fieldNames.AddRange(fieldsToLoad.Select(f => f.Value.Name));

                    VelrinexObject data = new VelrinexObject(element.DatabaseObjectName, element.DatabaseObjectName, element.DatabaseObjectName, fieldNames, true, string.Empty);
                    // The record's short description becomes the caption of the new detail grid.
                    this.AddNewDetailRecord(this, new GridDetailObjectEventArgs(data, element.Name, false, false));
                }
            }

            // The two blocks are independent type checks, so an item that is neither type opens
            // nothing.
            if (this.AddNewDetailRecord != null)
            {
                ChildObjectTreeViewItemViewModel parent = obj as ChildObjectTreeViewItemViewModel;

                if (parent != null)
                {
                    cFieldNames fieldNames = new cFieldNames();
                    cFields fieldsToLoad = await this.Connector.GetObjectFields(parent.DatabaseObjectName, false);
                    fieldNames.AddRange(fieldsToLoad.Select(f => f.Value.Name));

                    VelrinexObject data = new VelrinexObject(parent.DatabaseObjectName, parent.DatabaseObjectName, parent.DatabaseObjectName, fieldNames, true, string.Empty);
                    this.AddNewDetailRecord(this, new GridDetailObjectEventArgs(data, string.Empty, false, false));
                }
            }
        }

        /// <summary>
        /// Opens the parent of the record or child object in a new detail grid.
        /// </summary>
        /// <param name="obj">The tree view item.</param>
        /// <returns>Nothing.</returns>
        private async Task OpenParentAsync(ITreeViewItemViewModel obj)
        {
            if (this.AddNewDetailRecord != null)
            {
                RecordTreeViewItemViewModel element = obj as RecordTreeViewItemViewModel;

                if (element != null)
                {
                    cFieldNames fieldNames = new cFieldNames();
                    cFields fieldsToLoad = await this.Connector.GetObjectFields(element.DatabaseObjectName, false);
                    fieldNames.AddRange(fieldsToLoad.Select(f => f.Value.Name));

                    // With a parent, the parent record opens without a field list. Without a
                    // parent, the database object itself opens with the columns loaded for the
                    // record.
                    VelrinexObject data = element.Parent != null
                        ? new VelrinexObject(element.Parent.DatabaseObjectName, element.Parent.DatabaseObjectName, element.Parent.DatabaseObjectName, (cFieldNames)null, true, string.Empty)
                        : new VelrinexObject(this.DatabaseObjectName, this.DatabaseObjectName, this.DatabaseObjectName, fieldNames, true, string.Empty);
                    // The parent's RecordGuid is passed as the caption; for a root record it is
                    // null.
                    this.AddNewDetailRecord(this, new GridDetailObjectEventArgs(data, element.Parent?.Guid, false, false));
                }
            }

            if (this.AddNewDetailRecord != null)
            {
                ChildObjectTreeViewItemViewModel childObject = obj as ChildObjectTreeViewItemViewModel;

                if (childObject != null)
                {
                    cFieldNames fieldNames = new cFieldNames();
                    cFields fieldsToLoad = await this.Connector.GetObjectFields(childObject.DatabaseObjectName, false);
                    fieldNames.AddRange(fieldsToLoad.Select(f => f.Value.Name));

                    // The grid opens the record that owns the child object, using the child
                    // object's columns.
                    VelrinexObject data = new VelrinexObject(childObject.Parent.DatabaseObjectName, childObject.Parent.DatabaseObjectName, childObject.Parent.DatabaseObjectName, fieldNames, true, string.Empty);
                    this.AddNewDetailRecord(this, new GridDetailObjectEventArgs(data, string.Empty, false, false));
                }
            }
        }

        /// <summary>
        /// Populates the context menu on the click action.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private async void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // Mark the event handled so WPF does not show its own menu; a new menu is built
                // and opened below.
                e.Handled = true;

                List<object> items = new List<object>();
                TreeViewItem currentTreeViewItem = sender as TreeViewItem;
                TreeViewItemViewModel element = currentTreeViewItem?.DataContext as TreeViewItemViewModel;

                if (element == null)
                {
                    return;
                }

                if (element is RecordTreeViewItemViewModel)
                {
                    items.Add(new ContextMenuItemModel(this.OpenRecord, element)
                    {
                        Text = "Open"
                    });

                    items.Add(new ContextMenuItemModel(this.OpenParent, element)
                    {
                        Text = "Go to"
                    });

                    items.Add(new ContextMenuItemModel(this.Delete, element)
                    {
                        Text = "Delete"
                    });
                }

                // Child-specific entries come after the built-in Open, Go to and Delete entries.
                if (element.GetContextMenuItems() != null)
                {
                    items.AddRange(element.GetContextMenuItems());
                }

                ContextMenuOpenedEventArgs args = new ContextMenuOpenedEventArgs()
                {
                    TreeViewItem = element
                };

                // The server may append entries through args.ContextMenuElements. This call is
                // awaited, so the menu only opens after the server has answered.
                await this.Connector.DoPluginEvent(this, args, "TreeViewContextMenuOpening");

                if (args.ContextMenuElements != null && args.ContextMenuElements.Any())
                {
                    items.AddRange(args.ContextMenuElements);
                }

                TreeViewContextMenu menuTree = new TreeViewContextMenu();
                menuTree.Style = this.GridLayout.Resources["TreeViewContextMenuStyle"] as Style;
                menuTree.MenuItemStyle = this.GridLayout.Resources["TVCM_MenuItemStyle"] as Style;
                menuTree.Background = Brushes.Transparent;
                menuTree.BorderBrush = Brushes.Transparent;
                menuTree.ItemsSource = items;

                // The two-way binding writes the clicked entry into SelectedContextMenuItem, and
                // that change triggers the changed callback.
                Binding myBinding = new Binding("SelectedContextMenuItem");
                myBinding.Mode = BindingMode.TwoWay;
                myBinding.Source = this;
                menuTree.SetBinding(TreeViewContextMenu.SelectedMenuItemProperty, myBinding);

                currentTreeViewItem.ContextMenu = menuTree;

                // When no entry exists, the empty menu stays attached but is never opened.
                if (items.Count > 0)
                {
                    currentTreeViewItem.ContextMenu.IsOpen = true;
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex,
                    "Error when populating the context menu.");
            }
        }

        #region Private Methods

        /// <summary>
        /// Executes the selected context menu item or passes the selection to the server.
        /// </summary>
        /// <param name="e">The dependency property changed event args.</param>
        /// <returns>Nothing.</returns>
        private async Task OnSelectedContextMenuItemChanged(DependencyPropertyChangedEventArgs e)
        {
            // Entries that carry their own action run locally; any other object is passed to the
            // server as a selection event. The callback fires only when the value changes, so
            // picking the same entry twice in a row raises nothing the second time.
            IContextMenuItem item = e.NewValue as IContextMenuItem;

            if (item != null)
            {
                item.Callback();
            }
            else
            {
                await this.Connector.DoPluginEvent(this, e.NewValue, "TreeViewContextMenuItemSelected");
            }
        }

        /// <summary>
        /// Handle the property change of the selected context menu item.
        /// </summary>
        /// <param name="obj">The object that changed.</param>
        /// <param name="e">The event arguments.</param>
        private static async void SelectedContextMenuItemChanged(object obj, DependencyPropertyChangedEventArgs e)
        {
            // The static metadata callback forwards to the instance that owns the property.
            await ((HierarchicalTreeView)obj).OnSelectedContextMenuItemChanged(e);
        }

        /// <summary>
        /// Filters the tree view items by the changed search field.
        /// </summary>
        /// <param name="e">Dependency Property Changed event args.</param>
        private async void SearchFieldChanged(DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (e.NewValue != e.OldValue)
                {
                    this.TreeViewRootItems.Clear();

                    // Null, empty or whitespace text restores the full root list from the last
                    // load. Only root items are filtered; children are not searched.
                    if (string.IsNullOrWhiteSpace(Convert.ToString(e.NewValue)))
                    {
                        this.TreeViewRootItems.AddRange(this.actualTreeViewItems);
                    }
                    else
                    {
                        // The collection is captured before the await, so the results go into the
                        // same collection that was cleared above.
                        ObservableCollection<RecordTreeViewItemViewModel> rootItems = this.TreeViewRootItems;
                        // Filtering runs on a worker thread, and only the finished list is added
                        // on the UI thread. string.Contains is ordinal and case-sensitive. Without
                        // AsOrdered, the matches may come back in a different order than the
                        // loaded items.
                        List<RecordTreeViewItemViewModel> result = await Task.Run(
                            () => this.actualTreeViewItems.AsParallel()
                                .Where(item => item.Caption.ToString().Contains(Convert.ToString(e.NewValue)))
                                .ToList());
                        rootItems.AddRange(result);
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex, "Error when filtering the tree view items.");
            }
        }

        /// <summary>
        /// When the search field has changed, filter the actual tree view items.
        /// </summary>
        /// <param name="obj">The object that changed.</param>
        /// <param name="e">The event arguments.</param>
        private static void SearchFieldChanged(object obj, DependencyPropertyChangedEventArgs e)
        {
            ((HierarchicalTreeView)obj).SearchFieldChanged(e);
        }

        /// <summary>
        /// Handle the property change of database object name.
        /// </summary>
        /// <param name="obj">The object that changed.</param>
        /// <param name="e">The event arguments.</param>
        private static void DatabaseObjectNameChanged(object obj, DependencyPropertyChangedEventArgs e)
        {
            ((HierarchicalTreeView)obj).DatabaseObjectNameChanged();
        }

        /// <summary>
        /// Loads the root items or the children of the given parent.
        /// </summary>
        /// <param name="parentGuid">The parent guid.</param>
        /// <returns>Nothing.</returns>
        internal async Task LoadChildrenAsync(string parentGuid)
        {
            // A null or empty guid reloads the root level and replaces the base list used for
            // filtering. The current search text is not reapplied, so the full list is shown.
            if (string.IsNullOrEmpty(parentGuid))
            {
                IEnumerable<RecordTreeViewItemViewModel> query =
                    await RecordTreeViewItemViewModel.GetRootRecords(this.Connector, this.DatabaseObjectName, true);

                this.actualTreeViewItems = query.ToList();
                this.TreeViewRootItems.Clear();
                this.TreeViewRootItems.AddRange(this.actualTreeViewItems);
            }
            else
            {
                // The predicate compares each record's Guid with the given value, so the first
                // record whose guid equals parentGuid is reloaded. Only
                // records already present in the loaded tree can be found.
                ITreeViewItemViewModel item = this.GetItemByGuid(
                    this.actualTreeViewItems,
                    r => string.Equals(r.Guid, Convert.ToString(parentGuid)));

                if (item != null)
                {
                    await item.RefreshChildren();
                }
            }
        }
        #endregion
    }
}
