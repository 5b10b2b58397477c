/*
 * Provides a WPF tree-grid selector in which the user browses a database object's child objects,
 * fields and dashboard variables, and checks the ones to use. SetObjectName,
 * SetObjectNameForReport or SetReportFields fill Items, which is copied to DisplayedItems;
 * FilterText then narrows DisplayedItems to matching top-level items. Check-state changes in the
 * grid go to OnNodeCheckStateChanged, which keeps SelectedChildTables, SelectedFields and
 * SelectedDashboardVariablesWithValues in step, and CancelSelection empties them.
 * DashboardVariablesWithValues must be set before loading, and SetPredefinedFields only marks
 * items that are already loaded.
 */
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector.Behaviors;
using Velrinex.Client.Windows.Controls.DatabaseObjectSelector.ViewModels;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls.DatabaseObjectSelector
{
    public partial class DatabaseObjectSelector : UserControl, IDesktopUserControlV2, IPluginObject, IPluginObjectBase
    {
        /// <summary>
        /// Registered without a change callback, so setting it runs nothing in this class.
        /// </summary>
        private static readonly DependencyProperty ShowOnlyVariablesProperty = DependencyProperty.Register(nameof(ShowOnlyVariables), typeof(bool), typeof(DatabaseObjectSelector), new PropertyMetadata(default(bool)));

        /// <summary>
        /// The static callback forwards each change to the owning instance's OnFilterTextChanged;
        /// the type test skips any other owner.
        /// </summary>
        private static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register(nameof(FilterText), typeof(string), typeof(DatabaseObjectSelector), new PropertyMetadata(default(string), (d, e) =>
        {
            if (d is DatabaseObjectSelector selector)
            {
                selector.OnFilterTextChanged(e);
            }
        }));

        /// <summary>
        /// Identifies the <see cref="ObjectName"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty ObjectNameProperty = DependencyProperty.Register(nameof(ObjectName), typeof(string), typeof(DatabaseObjectSelector), new PropertyMetadata(default(string)));
        /// <summary>
        /// Identifies the <see cref="NewVariableName"/> dependency property.
        /// </summary>
        private static readonly DependencyProperty NewVariableNameProperty = DependencyProperty.Register(nameof(NewVariableName), typeof(string), typeof(DatabaseObjectSelector), new PropertyMetadata(default(string)));

        #region Public Events

        /// <summary>
        /// Raised by DesignerClicked; Close detaches every handler.
        /// </summary>
        public event RoutedEventHandler JumpToDesignerClicked;

        #endregion Public Events

        #region Public Properties
        public bool ShowOnlyVariables
        {
            get => (bool)GetValue(ShowOnlyVariablesProperty);
            set => SetValue(ShowOnlyVariablesProperty, value);
        }

        public string FilterText
        {
            get => (string)GetValue(FilterTextProperty);
            set => SetValue(FilterTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        /// <value>The name of the object.</value>
        public string ObjectName
        {
            get => (string)this.GetValue(ObjectNameProperty);
            // Set only by SetObjectName and SetObjectNameForReport; ApplyPredefinedFields strips
            // the "ObjectName." prefix from predefined field paths.
            private set => this.SetValue(ObjectNameProperty, value);
        }

        public string NewVariableName
        {
            get => (string)this.GetValue(NewVariableNameProperty);
            set => this.SetValue(NewVariableNameProperty, value);
        }

        public VelrinexGrid ReportGrid { get; set; }

        /// <summary>
        /// Filled and emptied by OnNodeCheckStateChanged as DatabaseObjectViewModel rows are
        /// checked or unchecked.
        /// </summary>
        public ObservableCollection<DatabaseObjectSelectorItem> SelectedChildTables { get; } = new ObservableCollection<DatabaseObjectSelectorItem>();

        /// <summary>
        /// Holds checked FieldViewModel and LinkedFieldViewModel rows, and is also handed to every
        /// top-level item in ApplyPredefinedFields.
        /// </summary>
        public ObservableCollection<DatabaseObjectSelectorItem> SelectedFields { get; } = new ObservableCollection<DatabaseObjectSelectorItem>();


        /// <summary>
        /// Filled by AddNewVariable, which admits no empty names and no exact duplicates.
        /// </summary>
        public ObservableCollection<string> AdditionalVariables { get; } = new ObservableCollection<string>();
        /// <summary>
        /// The prefix is 20 characters; AddDashboardVariables strips it to get display names and
        /// OnNodeCheckStateChanged prepends it to look the variable up again.
        /// </summary>
        public static string DashboardVariablePrefix => "[dashboardvariable].";

        /// <summary>
        /// Item1 is the prefixed variable name and must start with DashboardVariablePrefix; Item2
        /// is carried along unread. Null makes the loaders add no variable group.
        /// </summary>
        public List<Tuple<string, string>> DashboardVariablesWithValues { get; set; } = new List<Tuple<string, string>>();
        /// <summary>
        /// The entries of DashboardVariablesWithValues whose variable rows are checked, in check
        /// order.
        /// </summary>
        public List<Tuple<string, string>> SelectedDashboardVariablesWithValues { get; } = new List<Tuple<string, string>>();
        #endregion Public Properties

        #region Private Fields
        /// <summary>
        /// Stays null until SetPredefinedFields is called, and is read only by
        /// ApplyPredefinedFields.
        /// </summary>
        private IEnumerable<string> predefinedReportFields;
        #endregion Private Fields

        /// <summary>
        /// Marks only the current Items, so it belongs after SetObjectName has completed. A null
        /// argument makes the foreach in ApplyPredefinedFields throw.
        /// </summary>
        public void SetPredefinedFields(IEnumerable<string> predefFields)
        {
            this.predefinedReportFields = predefFields;
            this.ApplyPredefinedFields();
        }

        #region Private Properties

        /// <summary>
        /// The full, unfiltered top-level item list that every filter run starts from.
        /// </summary>
        private ObservableCollection<DatabaseObjectSelectorItem> Items { get; } = new ObservableCollection<DatabaseObjectSelectorItem>();

        /// <summary>
        /// Rebuilt from Items on every load and on every FilterText change; it is never edited item
        /// by item.
        /// </summary>
        public ObservableCollection<DatabaseObjectSelectorItem> DisplayedItems { get; } = new ObservableCollection<DatabaseObjectSelectorItem>();

        /// <summary>
        /// Not filled here; CancelSelection resets it to null, not to an empty list.
        /// </summary>
        public List<UniqueFieldValues> SelectedUniqueFieldValues { get; set; }

        #endregion Private Properties

        #region Public Methods

        public DatabaseObjectSelector()
        {
            InitializeComponent();

            // Makes the XAML bindings under GridRoot resolve against this control's properties.
            this.GridRoot.DataContext = this;
            // Hands the search behavior the column to search and CheckNode as its per-node match
            // test.
            this.searchBehavior.Init(this.FullNameColumn, new CheckNodeDelegate(this.CheckNode));
        }

        /// <summary>
        /// Matches case-insensitively on a substring of FullName; for example, "Orders.Customer"
        /// matches "cust". A node with a null or empty FullName never matches.
        /// </summary>
        private bool CheckNode(TreeListNode node, string searchText)
        {
            var text = ((DatabaseObjectSelectorItem)node.Content).FullName;

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            return text.ToLower().Contains(searchText.ToLower());
        }


        /// <summary>
        /// Sets the name of the object.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <returns>A <see cref="Task" />.</returns>
        public async Task SetObjectName(string objectName)
        {
            // A null or empty name returns early and leaves the previously loaded items and
            // ObjectName as they were.
            if (string.IsNullOrEmpty(objectName))
            {
                return;
            }

            this.ObjectName = objectName;

            // The Begin/End bracket lets the grid refresh once for the whole clear-and-refill, not
            // once per item.
            this.GridControl.BeginDataUpdate();
            this.Items.Clear();

            // Loads the root at level 0 with an empty path, so child paths start with their own
            // names.
            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.Items, await DatabaseObjectSelector.GetDatabaseItemsAsync(this.ObjectName, 0, string.Empty, this.DashboardVariablesWithValues));

            // Shows all items again even if FilterText is set, because the filter runs only when
            // FilterText changes.
            this.RefreshDisplayedItems();
            this.GridControl.EndDataUpdate();
        }

        public void SetObjectNameForReport(string reportName)
        {
            // Items isn't cleared, so the dashboard variable group is appended after whatever an
            // earlier load put there, and no database objects or fields are fetched.
            this.ObjectName = reportName;

            var list = new List<DatabaseObjectSelectorItem>();
            DatabaseObjectSelector.AddDashboardVariables(list, this.DashboardVariablesWithValues, 0);
            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.Items, list);

            this.RefreshDisplayedItems();
        }

        private void RefreshDisplayedItems()
        {
            this.DisplayedItems.Clear();
            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.DisplayedItems, this.Items);
        }

        private void OnFilterTextChanged(DependencyPropertyChangedEventArgs e)
        {
            // Null or empty filter text restores the full list.
            if (e.NewValue == null || string.Equals(e.NewValue as string, string.Empty))
            {
                this.RefreshDisplayedItems();
                return;
            }

            this.DisplayedItems.Clear();
            // Only top-level items are tested; a kept item keeps all its children, because
            // FilterItem only decides whether the item or a descendant matches.
            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.DisplayedItems, this.Items.Where(i => this.FilterItem(i, e.NewValue as string)));
        }

        /// <summary>
        /// Determines whether the item or one of its children matches the search text.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="searchText">The search text.</param>
        /// <returns>A <see cref="bool" />.</returns>
        private bool FilterItem(DatabaseObjectSelectorItem item, string searchText)
        {
            // Unlike CheckNode, this assumes a non-null FullName; ToLower on both sides makes the
            // match case-insensitive.
            if (item.FullName.ToLower().Contains(searchText.ToLower()))
            {
                return true;
            }

            if (item is DatabaseObjectViewModel databaseObject)
            {
                // Recurses depth-first and stops at the first matching descendant.
                return databaseObject.Children.Any(c => this.FilterItem(c, searchText));
            }

            return false;
        }

        /// <summary>
        /// Gets the database items asynchronous.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="level">The level.</param>
        /// <param name="path">The path.</param>
        /// <param name="dashboardVariables">The dashboard variables.</param>
        /// <returns>A <see cref="Task" /> with a <see cref="List{DatabaseObjectSelectorItem}" />.</returns>
        public static async Task<IEnumerable<DatabaseObjectSelectorItem>> GetDatabaseItemsAsync(string objectName, int level, string path, IEnumerable<Tuple<string, string>> dashboardVariables = null)
        {
            // Builds up to three groups: "Database Objects" when level is below 4 and the child
            // lookup returns a result, "Fields" always, and dashboard variables when any are
            // passed. The level cap stops child-object nesting from going deeper than levels 0 to
            // 3.
            var items = new List<DatabaseObjectSelectorItem>();

            if (level < 4)
            {
                var databaseChildObjects = await RestApiHelper.Instance.GetDatabaseChildItemsAsync(objectName);

                if (databaseChildObjects is not null)
                {
                    var databaseChildObjectVm = new GroupViewModel("Database Objects");
                    databaseChildObjectVm.Children.Clear();

                    // Paths join with dots; for example, path "Orders" and child "Customer" give
                    // "Orders.Customer", and an empty path gives just "Customer". Children are
                    // sorted by FullName.
                    ActiproSoftware.Windows.Extensions.ListExtensions.AddRange<DatabaseObjectSelectorItem>(databaseChildObjectVm.Children, databaseChildObjects
                        .Select(childObject => new DatabaseObjectViewModel
                        {
                            Name = childObject.Value.Name,
                            Caption = childObject.Value.Caption,
                            GUID = RestApiHelper.Instance.GetDatabaseObject(childObject.Key),
                            Level = level,
                            Path = string.IsNullOrEmpty(path) ? childObject.Value.Name : $"{path}.{childObject.Value.Name}"
                        })
                        .OrderBy(o => o.FullName));

                    items.Add(databaseChildObjectVm);
                }
            }

            var fieldVm = new GroupViewModel("Fields");
            fieldVm.Children.Clear();

            var fields = await RestApiHelper.Instance.GetReportFieldsAsync(objectName, false);

            // Fields are listed in Caption order.
            foreach (var field in fields.Select(kvp => kvp.Value).OrderBy(f => f.Caption))
            {
                // A field without a linked object becomes a plain FieldViewModel; otherwise it
                // becomes a LinkedFieldViewModel named after the linked object, with the field's
                // own name kept in FieldName and used in Path.
                if (string.IsNullOrEmpty(field.LinkDatabaseObject))
                {
                    fieldVm.Children.Add(new FieldViewModel
                    {
                        Caption = field.Caption,
                        Name = field.Name,
                        Level = level,
                        Path = string.IsNullOrEmpty(path) ? field.Name : $"{path}.{field.Name}"
                    });
                }
                else
                {
                    fieldVm.Children.Add(new LinkedFieldViewModel
                    {
                        Name = field.LinkDatabaseObject,
                        Caption = field.Caption,
                        GUID = RestApiHelper.Instance.GetDatabaseObject(field.LinkDatabaseObject),
                        FieldName = field.Name,
                        Level = level,
                        Path = string.IsNullOrEmpty(path) ? field.Name : $"{path}.{field.Name}"
                    });
                }
            }

            items.Add(fieldVm);

            // Variables get the same level as the fields around them.
            DatabaseObjectSelector.AddDashboardVariables(items, dashboardVariables, level);

            return items;
        }

        /// <summary>
        /// Adds the dashboard variables.
        /// </summary>
        /// <param name="items">The items to add the variable group to.</param>
        /// <param name="dashboardVariables">The dashboard variables.</param>
        /// <param name="level">The level.</param>
        private static void AddDashboardVariables(List<DatabaseObjectSelectorItem> items, IEnumerable<Tuple<string, string>> dashboardVariables, int level)
        {
            // Null adds no group, but an empty collection adds an empty variable group.
            if (dashboardVariables is not null)
            {
                var variableViewModel = new GroupViewModel(DatabaseObjectSelector.DashboardVariablePrefix);
                variableViewModel.Children.Clear();

                foreach (var v in dashboardVariables)
                {
                    // All display name entries have a prefix that needs to be removed.
                    string dbVarName = v.Item1.Substring(DatabaseObjectSelector.DashboardVariablePrefix.Length, v.Item1.Length - DatabaseObjectSelector.DashboardVariablePrefix.Length);

                    variableViewModel.Children.Add(new VariableViewModel
                    {
                        Caption = dbVarName,
                        Name = dbVarName,
                        Level = level,
                        Path = null,
                    });
                }

                items.Add(variableViewModel);
            }
        }

        /// <summary>
        /// Sets the report fields.
        /// </summary>
        /// <param name="reportFields">The report fields.</param>
        public void SetReportFields(cFields reportFields)
        {
            // Replaces the tree with one flat "Fields" group and, like RefreshDisplayedItems,
            // shows all of it regardless of FilterText.
            this.GridControl.BeginDataUpdate();
            this.Items.Clear();

            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.Items, DatabaseObjectSelector.GetConvertedFields(reportFields));

            this.DisplayedItems.Clear();
            ActiproSoftware.Windows.Extensions.ListExtensions.AddRange(this.DisplayedItems, this.Items);
            this.GridControl.EndDataUpdate();
        }

        /// <summary>
        /// Turns each entry's value into a level-0 FieldViewModel whose Path is just the field
        /// name. Entries keep the collection's iteration order, with no sorting and no linked
        /// fields.
        /// </summary>
        public static IEnumerable<DatabaseObjectSelectorItem> GetConvertedFields(cFields reportFields)
        {
            var items = new List<DatabaseObjectSelectorItem>();


            var databaseChildObjects = new GroupViewModel("Fields");
            databaseChildObjects.Children.Clear();
            foreach (var childObject in reportFields)
            {
                var field = childObject.Value;

                databaseChildObjects.Children.Add(new FieldViewModel
                {
                    Caption = field.Caption,
                    Name = field.Name,
                    Level = 0,
                    Path = field.Name,
                });
            }
            items.Add(databaseChildObjects);

            return items;
        }

        /// <summary>
        /// Updates the selections when the check state of a node changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnNodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
        {
            // Tested first and returns early, so a linked field is recorded only in SelectedFields
            // even if a later type test would also match it. IsChecked is assumed to be true or
            // false, since .Value is read directly.
            if (e.Row is LinkedFieldViewModel linkedFieldViewModel)
            {
                if (e.Node.IsChecked.Value)
                {
                    if (this.SelectedFields.Contains(linkedFieldViewModel) is false)
                    {
                        this.SelectedFields.Add(linkedFieldViewModel);
                    }
                }
                else if (this.SelectedFields.Contains(linkedFieldViewModel))
                {
                    // Removes every element that is this same instance, so no copies are left
                    // behind.
                    ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll(this.SelectedFields, (sf) => sf == linkedFieldViewModel);
                }

                return;
            }

            // Checked database objects go to SelectedChildTables; the Contains test keeps each
            // object listed once.
            if (e.Row is DatabaseObjectViewModel databaseObjectItem)
            {
                if (e.Node.IsChecked.Value)
                {
                    if (this.SelectedChildTables.Contains(databaseObjectItem) is false)
                    {
                        this.SelectedChildTables.Add(databaseObjectItem);
                    }
                }
                else if (this.SelectedChildTables.Contains(databaseObjectItem))
                {
                    ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll(this.SelectedChildTables, (sf) => sf == databaseObjectItem);
                }

                return;
            }

            // This branch has no return, so the variable test below still runs for the same row.
            if (e.Row is FieldViewModel fieldItem)
            {
                if (e.Node.IsChecked.Value)
                {
                    if (this.SelectedFields.Contains(fieldItem) is false)
                    {
                        this.SelectedFields.Add(fieldItem);
                    }
                }
                else if (this.SelectedFields.Contains(fieldItem))
                {
                    ActiproSoftware.Windows.Extensions.ListExtensions.RemoveAll(this.SelectedFields, (sf) => sf == fieldItem);
                }
            }

            if (e.Row is VariableViewModel variableViewModel)
            {
                // Rebuilds the stored key; for example, Name "Region" gives
                // "[dashboardvariable].Region", which must equal exactly one Item1 in
                // DashboardVariablesWithValues or Single throws.
                var name = DatabaseObjectSelector.DashboardVariablePrefix + variableViewModel.Name;

                if (e.Node.IsChecked.Value)
                {
                    // This add has no Contains test; unchecking below removes every entry with
                    // that key.
                    this.SelectedDashboardVariablesWithValues.Add(this.DashboardVariablesWithValues.Single(v => string.Equals(v.Item1, name)));
                }
                else
                {
                    this.SelectedDashboardVariablesWithValues.RemoveAll(v => string.Equals(v.Item1, name));
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Marks the predefined report fields in the items.
        /// </summary>
        private void ApplyPredefinedFields()
        {
            // Strips the "ObjectName." prefix so that paths become relative to the loaded object;
            // for example, with ObjectName "Orders", "Orders.Customer.Name" becomes
            // "Customer.Name", while "Customer.Name" stays as it is.
            var predefReportFields = new List<string>();

            foreach (string predefString in this.predefinedReportFields)
            {
                var field = predefString.StartsWith(this.ObjectName + ".")
                    ? predefString.Substring(this.ObjectName.Length + 1, predefString.Length - this.ObjectName.Length - 1)
                    : predefString;

                predefReportFields.Add(field);
            }

            foreach (var item in this.Items)
            {
                // Each top-level item gets the relative paths, an empty starting path and
                // SelectedFields.
                item.SetPredefinedFields(predefReportFields, string.Empty, this.SelectedFields);
            }
        }

        private void DesignerClicked(object sender, RoutedEventArgs e)
        {
            // Re-raises the click with this control as sender and a fresh RoutedEventArgs; the
            // original event args are not passed on.
            this.JumpToDesignerClicked?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Determines whether this instance can be closed.
        /// </summary>
        /// <returns>A <see cref="bool" />.</returns>
        public bool IsCloseable
        {
            // The control never refuses to close.
            get { return true; }
        }

        /// <summary>
        /// Performs custom shutdown routines.
        /// </summary>
        public void Close()
        {
            // GetInvocationList returns a snapshot, so removing handlers inside the loop is
            // allowed. Afterwards this control no longer holds references to its subscribers.
            if (this.JumpToDesignerClicked is not null)
            {
                foreach (var d in this.JumpToDesignerClicked.GetInvocationList())
                {
                    this.JumpToDesignerClicked -= (RoutedEventHandler)d;
                }
            }
        }

        /// <summary>
        /// Drops the selection made in this instance (the desktop calls this when the selector is
        /// closed without being applied): the checked tables, fields and dashboard variables and
        /// the selected key values.
        /// </summary>
        public void CancelSelection()
        {
            this.SelectedChildTables.Clear();
            this.SelectedFields.Clear();
            this.SelectedDashboardVariablesWithValues.Clear();
            // Readers of SelectedUniqueFieldValues must expect null after a cancel.
            this.SelectedUniqueFieldValues = null;
        }

        /// <summary>
        /// Focuses this instance.
        /// </summary>
        public void Focus()
        {
        }

        private void BtnAddNewVariable_Click(object sender, RoutedEventArgs e)
        {
            this.AddNewVariable();
        }

        /// <summary>
        /// Adds the typed name once. Empty names and names already listed are ignored, using
        /// case-sensitive string equality, and NewVariableName is not cleared afterwards.
        /// </summary>
        private void AddNewVariable()
        {
            if (String.IsNullOrEmpty(this.NewVariableName))
            {
                return;
            }

            else if (this.AdditionalVariables.Contains(this.NewVariableName))
            {
                return;
            }

            this.AdditionalVariables.Add(this.NewVariableName);
        }

        /// <summary>
        /// Enter in the name box does the same as the add button; other keys pass through.
        /// </summary>
        private void NewVariableKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }

            this.AddNewVariable();
        }
        #endregion Private Methods

        #region Implementation of IServerConnector

        /// <summary>
        /// Init doesn't assign this property, so it holds only what the host sets.
        /// </summary>
        public IServerConnector Connector { get; set; }

        /// <inheritdoc />
        public IEvents Events { get; set; }

        #endregion Implementation of IServerConnector

        #region Implementation of IDefaultPlugin

        /// <inheritdoc />
        public bool Default { get; set; }

        /// <inheritdoc />
        public void Init(IServerConnector connector)
        {
        }

        /// <inheritdoc />
        public Task DoEvent(IEvent @event)
        {
            // Every event completes at once without being handled.
            return Task.CompletedTask;
        }

        #endregion Implementation of IDefaultPlugin

        #region Implementation of IDesktopElement

        public VelrinexDesktop Desktop { get; set; }

        #endregion Implementation of IDesktopElement
    }
}
