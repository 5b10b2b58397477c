/*
 * Shows the fields of one database object as a tree, expands linked fields only when opened, and
 * reports the field the user picks. Assigning SelectedDatabaseObjectName starts ReloadFields,
 * which fetches fields through Connector via LoadFieldsAsync into the unfiltered allFields list
 * and then publishes a copy as FilteredFields. Changing FilterText rebuilds FilteredFields from
 * allFields. LoadFieldsAsync gives each linked selection-box field one placeholder child carrying
 * a FieldBuildContext, and ItemExpanded swaps that placeholder for the linked object's fields the
 * first time the node opens. A click (when SelectForSimpleClick is set) or a double click assigns
 * SelectedField, whose change callback runs the command and then the SelectField event.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.SettingsBar
{
    public partial class DatabaseObjectFieldsTreeViewControl : UserControl
    {
        public delegate void SelectFieldEventHandler(object sender, SelectFieldEventArgs e);
        public event SelectFieldEventHandler? SelectField;

        /// <summary>
        /// Never edited in place by the filter: ApplyFilter and ReloadFields assign a new
        /// collection instance each time, so anything bound to this property sees a replacement
        /// rather than item changes.
        /// </summary>
        private static readonly DependencyProperty FilteredFieldsProperty = DependencyProperty.Register("FilteredFields", typeof(ObservableCollection<SelectionFieldModel>) , typeof(DatabaseObjectFieldsTreeViewControl), new PropertyMetadata(default(ObservableCollection<SelectionFieldModel>)));

        public ObservableCollection<SelectionFieldModel> FilteredFields
        {
            get => (ObservableCollection<SelectionFieldModel>) GetValue(FilteredFieldsProperty);
            set => SetValue(FilteredFieldsProperty, value);
        }
        
        /// <summary>
        /// The default is string.Empty, so the constructor's assignment of string.Empty is no
        /// change and does not run OnFilterTextChanged.
        /// </summary>
        private static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(string) , typeof(DatabaseObjectFieldsTreeViewControl), new PropertyMetadata(string.Empty, OnFilterTextChanged));

        public string FilterText
        {
            get => (string) GetValue(FilterTextProperty);
            set => SetValue(FilterTextProperty, value);
        }
        
        /// <summary>
        /// The default is null, so the constructor's assignment of string.Empty does run
        /// OnSelectedDatabaseObjectNameChanged, and ReloadFields returns at once for the empty
        /// name.
        /// </summary>
        private static readonly DependencyProperty SelectedDatabaseObjectNameProperty = DependencyProperty.Register("SelectedDatabaseObjectName", typeof(string), typeof(DatabaseObjectFieldsTreeViewControl), new PropertyMetadata(null, OnSelectedDatabaseObjectNameChanged));

        public string SelectedDatabaseObjectName
        {
            get => (string) GetValue(SelectedDatabaseObjectNameProperty);
            set => SetValue(SelectedDatabaseObjectNameProperty, value);
        }
        
        /// <summary>
        /// Must hold a connector before SelectedDatabaseObjectName gets a non-empty value, because
        /// the reload that assignment starts calls GetObjectFields on it.
        /// </summary>
        private static readonly DependencyProperty ConnectorProperty = DependencyProperty.Register("Connector", typeof(ServerConnector), typeof(DatabaseObjectFieldsTreeViewControl));

        public IServerConnector Connector
        {
            get => (ServerConnector) GetValue(ConnectorProperty);
            set => SetValue(ConnectorProperty, value);
        }
        
        private static readonly DependencyProperty ShowGUIDFieldsProperty = DependencyProperty.Register("ShowGUIDFields", typeof(bool), typeof(DatabaseObjectFieldsTreeViewControl));

        public bool ShowGUIDFields
        {
            get => (bool) GetValue(ShowGUIDFieldsProperty);
            set => SetValue(ShowGUIDFieldsProperty, value);
        }
        
        private static readonly DependencyProperty ShowSearchFieldProperty = DependencyProperty.Register("ShowSearchField", typeof(bool), typeof(DatabaseObjectFieldsTreeViewControl));

        public bool ShowSearchField
        {
            get => (bool) GetValue(ShowSearchFieldProperty);
            set => SetValue(ShowSearchFieldProperty, value);
        }
        
        /// <summary>
        /// When true, a plain selection change in the tree sets SelectedField; otherwise only a
        /// double click does.
        /// </summary>
        private static readonly DependencyProperty SelectForSimpleClickProperty = DependencyProperty.Register("SelectForSimpleClick", typeof(bool), typeof(DatabaseObjectFieldsTreeViewControl));

        public bool SelectForSimpleClick
        {
            get => (bool) GetValue(SelectForSimpleClickProperty);
            set => SetValue(SelectForSimpleClickProperty, value);
        }
        
        /// <summary>
        /// The callback runs on every change of the value, including a change to null, so each
        /// change reaches the command and the SelectField event.
        /// </summary>
        private static readonly DependencyProperty SelectedFieldProperty = DependencyProperty.Register("SelectedField", typeof(cField), typeof(DatabaseObjectFieldsTreeViewControl), new PropertyMetadata(null, (d, e) =>
        {
            if (d is DatabaseObjectFieldsTreeViewControl databaseObjectFieldsTreeViewControl)
                databaseObjectFieldsTreeViewControl.RaiseSelectField();
        }));

        public cField? SelectedField
        {
            get => (cField) GetValue(SelectedFieldProperty);
            set => SetValue(SelectedFieldProperty, value);
        }
        
        private static readonly DependencyProperty SelectFieldCommandProperty = DependencyProperty.Register("SelectFieldCommand", typeof(ICommand), typeof(DatabaseObjectFieldsTreeViewControl));
        
        public ICommand SelectFieldCommand
        {
            get => (ICommand) GetValue(SelectFieldCommandProperty);
            set => SetValue(SelectFieldCommandProperty, value);
        }
        
        /// <summary>
        /// Holds the top-level models of the last completed load, unfiltered; it is only cleared
        /// and refilled in place, never replaced.
        /// </summary>
        private readonly ObservableCollection<SelectionFieldModel> allFields;

        /// <summary>
        /// Raised by each ReloadFields call so that a load which finishes after a newer one has
        /// started can tell that its result is stale.
        /// </summary>
        private int reloadVersion;
        
        public DatabaseObjectFieldsTreeViewControl()
        {
            this.ShowGUIDFields = false;
            this.ShowSearchField = true;
            this.allFields = new ObservableCollection<SelectionFieldModel>();
            this.FilteredFields = new ObservableCollection<SelectionFieldModel>();
            this.SelectForSimpleClick = false;
            this.FilterText = string.Empty;
            this.SelectedDatabaseObjectName = string.Empty;

            this.InitializeComponent();
            // Expanded is a routed event, so one handler on the tree sees the expansion of an item
            // at any depth, with the item itself as e.Source.
            this.TreeViewFields.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(this.ItemExpanded));
            this.LayoutRoot.DataContext = this;
        }

        /// <summary>
        /// Runs the command first, only when it accepts the current value, and then raises the
        /// event; both receive the same SelectedField, which may be null.
        /// </summary>
        private void RaiseSelectField()
        {
            if (this.SelectFieldCommand != null && this.SelectFieldCommand.CanExecute(this.SelectedField))
            {
                this.SelectFieldCommand.Execute(this.SelectedField);
            }

            this.SelectField?.Invoke(this, new SelectFieldEventArgs(this.SelectedField));
        }

        private static void OnFilterTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DatabaseObjectFieldsTreeViewControl) d).ApplyFilter(e);

        private static void OnSelectedDatabaseObjectNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DatabaseObjectFieldsTreeViewControl) d).ReloadFields(e);

        /// <summary>
        /// Matches case-insensitively on either Caption or Name, so a filter of "cust" keeps a
        /// field captioned "Customer" as well as one named "CUSTOMER_ID". Only the top-level models
        /// in allFields are tested; children already loaded under a node move with their parent. An
        /// empty filter keeps every field, since every string contains the empty string.
        /// </summary>
        private void ApplyFilter(DependencyPropertyChangedEventArgs e) => this.FilteredFields = new ObservableCollection<SelectionFieldModel>(this.allFields.Where(f => 
            f.Caption.ToLower().Contains(((string) e.NewValue).ToLower())
            || f.Name.ToLower().Contains(((string) e.NewValue).ToLower())));
        
        #nullable disable

        /// <summary>
        /// The list is cleared before the load and filled in place once the latest load ends. FilteredFields is replaced only
        /// at the end, so the tree stays empty while the server call runs.
        /// </summary>
        private async void ReloadFields(DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || e.NewValue.ToString() == string.Empty)
            {
                return;
            }

            this.allFields.Clear();
            this.FilteredFields.Clear();
            // Example: a selection of object A takes version 1, then object B takes version 2
            // before A's server call returns; when A's load ends, 1 differs from 2 and its result
            // is dropped, so only B's fields are shown.
            int version = ++this.reloadVersion;
            ObservableCollection<SelectionFieldModel> loaded = new ObservableCollection<SelectionFieldModel>();
            try
            {
                await this.LoadFieldsAsync(loaded, string.Empty, string.Empty, (string) e.NewValue, null);
            }
            catch (Exception ex)
            {
                // A failed load leaves both lists empty, since they were cleared above and nothing
                // is added after the return.
                this.LogWarning("0f1d1180-07f6-4555-abc0-d5c6e5e222fb", ex, "1f430ab8-c386-4ee2-bf26-3476a68d8d88");
                return;
            }

            if (version != this.reloadVersion)
            {
                return;
            }

            foreach (SelectionFieldModel loadedField in loaded)
            {
                this.allFields.Add(loadedField);
            }
            this.FilteredFields = new ObservableCollection<SelectionFieldModel>(this.allFields);
        }

        /// <summary>
        /// The placeholder's name ends in "#placeholder", which is how ItemExpanded recognises an
        /// unloaded node. Its Tag stores every argument LoadFieldsAsync needs later, so expanding
        /// the node can load the linked object without looking at the parent again.
        /// </summary>
        private void AddPlaceholder(SelectionFieldModel parentField, ObservableCollection<SelectionFieldModel> fields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string> fromObjects)
        {
            SelectionFieldModel placeholder = new SelectionFieldModel(null, parentField.Name + "#placeholder", "...", string.Empty)
            {
                Tag = new FieldBuildContext
                {
                    DatabaseObjectName = databaseObjectName,
                    ParentField = parentField,
                    Fields = fields,
                    ParentFieldName = parentFieldName,
                    FirstParentCaption = firstParentCaption,
                    FromObjects = fromObjects
                }
            };
            fields.Add(placeholder);
        }

        /// <summary>
        /// Appends the fields of databaseObjectName to myFields, sorted by caption. A non-empty
        /// parentFieldName marks a nested level, whose names and captions are prefixed with the
        /// parent's. fromObjects is the chain of objects already loaded on this branch.
        /// </summary>
        private async Task LoadFieldsAsync(ICollection<SelectionFieldModel> myFields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string> fromObjects, bool disableVisibilityLevel = false)
        {
            // Stops a cycle of linked objects. The chain gains one entry per level, so an object
            // may be loaded twice on one branch and the third attempt returns nothing. Example: A
            // links to B and B back to A; the paths run [A], [A,B], [A,B,A], [A,B,A,B], and
            // expanding A again finds A twice and adds no fields.
            if (fromObjects != null && fromObjects.Count(fo => fo == databaseObjectName) > 1)
            {
                return;
            }

            if (fromObjects == null)
            {
                fromObjects = new List<string>();
            }
            
            fromObjects.Add(databaseObjectName);
                
            cFields loadedFields = await this.Connector.GetObjectFields(databaseObjectName, false);
            List<cField> orderedFields = loadedFields.OrderBy(o => o.Value.Caption).Select(o => o.Value).ToList();
            // Nested loads pass disableVisibilityLevel as true, which drops fields named "GUID".
            // Object fields are kept even when IsSelectableName rejects their name, so their links
            // can still be followed.
            foreach (cField field in orderedFields.Where(@field => (!disableVisibilityLevel || @field.Name != "GUID")
                                            && (cField.IsSelectableName(@field.Name, parentFieldName.Length > 0) || @field.Type == Velrinex.Types.eFieldType.Object)))
            {
                // Object fields get an extra entry with the link cleared and " *" added to the
                // caption. Because its link is empty, the selection handlers accept it, so the
                // object field itself can be picked and not only its children. A nested field
                // named "PROJEKT" gets no such entry.
                if (field.Type == Velrinex.Types.eFieldType.Object
                    && (field.Name != "PROJEKT" || string.IsNullOrEmpty(parentFieldName)))
                {
                    cField plainField = field.Copy();
                    if (!string.IsNullOrEmpty(parentFieldName))
                    {
                        // Only the top-level caption is used as a prefix, so deeper levels read
                        // "Customer > City" even when reached through an intermediate field, while
                        // names build the full path, such as "CUSTOMER.ADDR.CITY".
                        plainField.Caption = firstParentCaption + " > " + field.Caption;
                        plainField.Name = parentFieldName + "." + field.Name;
                    }

                    plainField.LinkDatabaseObject = string.Empty;
                    SelectionFieldModel plainModel = new SelectionFieldModel(plainField, plainField.Name, plainField.Caption + " *", parentFieldName)
                    {
                        Field = plainField
                    };
                    myFields.Add(plainModel);
                }

                cField fieldCopy = field.Copy();
                if (!string.IsNullOrEmpty(parentFieldName))
                {
                    fieldCopy.Caption = firstParentCaption + " > " + field.Caption;
                    fieldCopy.Name = parentFieldName + "." + field.Name;
                }

                SelectionFieldModel model = new SelectionFieldModel(fieldCopy, fieldCopy.Name, fieldCopy.Caption, parentFieldName)
                {
                    Field = fieldCopy
                };
                myFields.Add(model);

                // Only fields that have a linked object and are shown as a selection box become
                // expandable; any other field stays a leaf.
                if (fieldCopy.LinkDatabaseObject.Length <= 0 || fieldCopy.ControlType != Velrinex.Types.eControlType.Selectionbox)
                    continue;

                // Set only at the top level, so each linked top-level field passes its own caption
                // down and nested levels keep the one they received.
                if (parentFieldName != null && parentFieldName.Length == 0)
                {
                    firstParentCaption = fieldCopy.Caption;
                }

                model.Fields = new ObservableCollection<SelectionFieldModel>();
                // The chain is copied for each placeholder, so sibling branches do not add to each
                // other's list of visited objects.
                this.AddPlaceholder(model, model.Fields, fieldCopy.Name, firstParentCaption, fieldCopy.LinkDatabaseObject, fromObjects.ToList());
            }
        }

        private void TreeViewFields_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Ignores the event unless simple-click selection is on and the new item is a field
            // model. It also ignores it when the old and new items are the same reference.
            if (!this.SelectForSimpleClick || e.NewValue is not SelectionFieldModel d
                                           || e.OldValue != null && !(e.OldValue != e.NewValue))
                return;
            
            // Linked object fields only open into their children; their unlinked " *" copies and
            // ordinary fields are selectable.
            if (d.Field.Type != Velrinex.Types.eFieldType.Object
                || (d.Field.Type == Velrinex.Types.eFieldType.Object && d.Field.LinkDatabaseObject == string.Empty))
                this.SelectedField = d.Field;
        }

        private void TreeViewFields_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.TreeViewFields.SelectedItem == null)
            {
                return;
            }

            if (((SelectionFieldModel) this.TreeViewFields.SelectedItem).Field.Type == Velrinex.Types.eFieldType.Object
                && ((SelectionFieldModel) this.TreeViewFields.SelectedItem).Field.LinkDatabaseObject != string.Empty)
            {
                return;
            }
            
            // Setting null first forces a change even when the same field is double-clicked again,
            // so the callback fires once more. Listeners therefore receive a null selection just
            // before the field.
            this.SelectedField = null;
            this.SelectedField = ((SelectionFieldModel) this.TreeViewFields.SelectedItem).Field;
        }
        
        private async void ItemExpanded(object sender, RoutedEventArgs e)
        {
            if (!(e.Source is TreeViewItem treeViewItem))
            {
                return;
            }

            // Acts only while the node's single child is the placeholder. A node that has already
            // been loaded holds its real fields, so expanding it again does nothing.
            if (treeViewItem.Items.Count != 1 || !(treeViewItem.Items[0] is SelectionFieldModel placeholder))
            {
                return;
            }

            if (placeholder.Name.IndexOf("#placeholder", StringComparison.Ordinal) < 0)
            {
                return;
            }

            try
            {
                if (treeViewItem.DataContext is SelectionFieldModel dataContext)
                {
                    // This is the same collection the context's Fields points to, so clearing it
                    // removes the placeholder before the real fields are added. If the load then
                    // fails, the node stays empty and, with no placeholder left, later expansions
                    // do not try again.
                    dataContext.Fields.Clear();
                }

                if (placeholder.Tag is FieldBuildContext context)
                {
                    await this.LoadFieldsAsync(context.Fields, context.ParentFieldName, context.FirstParentCaption, context.DatabaseObjectName, context.FromObjects, true);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only UnauthorizedAccessException is logged here; any other exception from the
                // load is not caught by this handler.
                this.LogWarning("0f1d1180-07f6-4555-abc0-d5c6e5e222fb", ex, "1f430ab8-c386-4ee2-bf26-3476a68d8d88");
            }

            this.TreeViewFields.UpdateLayout();
        }

        private static readonly DependencyProperty ShowDatabaseProperty = DependencyProperty.Register("ShowDatabase", typeof(bool), typeof(DatabaseObjectFieldsTreeViewControl));

        /// <summary>
        /// Whether the database object itself stands as a node above its fields. The tree lists the
        /// fields at its top level and has no such node, so the value changes nothing yet.
        /// </summary>
        public bool ShowDatabase
        {
            get => (bool) GetValue(ShowDatabaseProperty);
            set => SetValue(ShowDatabaseProperty, value);
        }

        private static readonly DependencyProperty FolderimageProperty = DependencyProperty.Register("Folderimage", typeof(bool), typeof(DatabaseObjectFieldsTreeViewControl));

        /// <summary>
        /// Whether relations are shown with a folder image. The item template shows captions only, so
        /// the value changes nothing yet.
        /// </summary>
        public bool Folderimage
        {
            get => (bool) GetValue(FolderimageProperty);
            set => SetValue(FolderimageProperty, value);
        }

        /// <summary>
        /// Holds the arguments captured when a placeholder is created, so LoadFieldsAsync can later
        /// be called with the same parent name, caption prefix, target object and chain of visited
        /// objects.
        /// </summary>
        private class FieldBuildContext
        {
            public SelectionFieldModel ParentField { get; set; }

            public ObservableCollection<SelectionFieldModel> Fields { get; set; }

            public string ParentFieldName { get; set; }

            public string FirstParentCaption { get; set; }

            public string DatabaseObjectName { get; set; }

            public List<string> FromObjects { get; set; }
        }
    }
}
