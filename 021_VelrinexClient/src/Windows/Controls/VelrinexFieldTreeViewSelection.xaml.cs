/*
 * Shows the fields of a database object in a tree and loads the fields of linked objects only when
 * their node is first expanded. The constructor starts the top-level load. Each field that links
 * another object through a selection box gets a child list holding one placeholder, whose Tag
 * keeps the arguments for the later load. Expanding a node whose only child is such a placeholder
 * clears that list and runs the same load into it, carrying down the name path and the top-level
 * caption. Double-clicking a loaded field raises SelectField with that node's field.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexFieldTreeViewSelection : UserControl
    {
        /// <summary>
        /// Tree node for one field: Field is null for placeholders, Fields holds the children of a
        /// linked field, and Tag carries a SelectionContext on placeholders.
        /// </summary>
        public class SelectionField
        {
            public object Tag;
            private string _name;
            private string _caption;
            private string _description;
            private cField _field;
            private List<SelectionField> _fields;

            public string Name 
            { 
                get => _name; 
                set => _name = value;
            }
            public string Caption
            {
                get => _caption;
                set => _caption = value;
            }
            public string Description 
            { 
                get => _description;
                set => _description = value;
            }
            public cField Field 
            {
                get => _field;
                set => _field = value;
            }
            public List<SelectionField> Fields 
            {
                get => _fields; 
                set => _fields = value;
            }
            public SelectionField(cField field, string name, string caption, string description) { 
                Name = name;
                Field = field;
                Description = description;
                Caption = caption;
            }
        }

        /// <summary>
        /// Arguments saved on a placeholder so that ItemExpanded can later repeat the SetField call
        /// for that node.
        /// </summary>
        private class SelectionContext
        {
            public SelectionField SelectedField { get; set; }
            public List<SelectionField> ChildFields { get; set; }
            public string ParentFieldName { get; set; }
            public string FirstParentCaption { get; set; }
            public string DatabaseObjectName { get; set; }
            public List<string> FromObjects { get; set; }
        }

        /// <summary>
        /// Appended to the parent's name to form a placeholder's name; ItemExpanded finds
        /// placeholders by searching names for it as an ordinal substring.
        /// </summary>
        private const string PlaceholderMarker = "#placeholder";
        private const string PlaceholderCaption = "...";
        private const string CaptionSeparator = " - ";
        private const string NameSeparator = ".";

        private readonly IServerConnector connector;
        /// <summary>
        /// Top-level list; it stays null until the first selectable field of the initial load
        /// creates it.
        /// </summary>
        private List<SelectionField> _fields = null;

        public VelrinexFieldTreeViewSelection(IServerConnector connector, string forObjectName)
        {
            this.connector = connector;
            this.InitializeComponent();

            this.TreeViewFields.ItemTemplate = (DataTemplate)this.FindResource("treeViewItemTemplate");
            this.TreeViewFields.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(ItemExpanded));
            this.TreeViewFields.ItemsSource = _fields;

            // The load starts on the UI thread, which adds its items to the tree, and is not
            // awaited, so a failure inside it is not reported to the caller.
            _ = this.SetField(null, _fields, string.Empty, string.Empty, forObjectName, null);
        }

        public delegate void SelectFieldEventHandler(object sender, SelectFieldEventArgs e);
        public event SelectFieldEventHandler? SelectField;

        /// <summary>
        /// Adds one placeholder captioned with three dots to myFields, the child list of item, so
        /// the node has a child before its real fields are loaded; its context keeps the path list
        /// passed in, which the caller copies for each branch.
        /// </summary>
        private void SetPropertyFields(SelectionField item, List<SelectionField> myFields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string> fromObjects)
        {
            SelectionField fieldAll = new(null, item.Name + PlaceholderMarker, PlaceholderCaption, string.Empty)
            {
                Tag = new SelectionContext
                {
                    SelectedField = item,
                    ChildFields = myFields,
                    ParentFieldName = parentFieldName,
                    FirstParentCaption = firstParentCaption,
                    DatabaseObjectName = databaseObjectName,
                    FromObjects = fromObjects
                }
            };
            myFields.Add(fieldAll);
        }
        private async void ItemExpanded(object sender, RoutedEventArgs e)
        {
            // Expanded bubbles up from every nested item, so OriginalSource picks the node
            // actually expanded; a node holding loaded children, or a single real child, fails
            // these tests and is not reloaded.
            if (e.OriginalSource is TreeViewItem tvi && tvi.Items.Count == 1)
            {
                if (tvi.Items[0] is SelectionField fld && fld.Name.IndexOf(PlaceholderMarker, StringComparison.Ordinal) >= 0)
                {
                    try
                    {
                        if (tvi.Header is SelectionField _parent)
                        {
                            // Removes the placeholder; the ChildFields stored in its context is
                            // this same Fields list, so the load below refills it.
                            _parent.Fields.Clear();
                        }

                        if (fld.Tag is SelectionContext _fldTag)
                        {
                            await this.SetField(
                                _fldTag.SelectedField, _fldTag.ChildFields,
                                _fldTag.ParentFieldName,
                                _fldTag.FirstParentCaption,
                                _fldTag.DatabaseObjectName,
                                _fldTag.FromObjects);
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // Only UnauthorizedAccessException is handled here, shown in a message box
                        // owned by the window hosting the control.
                        _ = VelrinexMessageBox.Show(Window.GetWindow(this), "#2483+#169018", ex, "Unbehandelte Exception #3466187");
                    }
                }
            }
        }
        private void TreeViewFields_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var item = this.TreeViewFields.SelectedItem as SelectionField;
            // Placeholders have no Field, and fields of type DataTable are not offered for
            // selection, so neither raises the event.
            if (item is null || item.Field is null || item.Field.Type is eFieldType.DataTable)
            {
                return;
            }
            SelectField?.Invoke(this, new SelectFieldEventArgs(item.Field));
        }

        /// <summary>
        /// Loads the fields of databaseObjectName, sorts them by caption and adds the selectable
        /// ones to myFields; at top level (empty parentFieldName) they also go straight into the
        /// tree.
        /// </summary>
        private async Task SetField(SelectionField? item, List<SelectionField> myFields, string parentFieldName, string firstParentCaption, string databaseObjectName, List<string>? fromObjects)
        {
            // fromObjects is the chain of objects from the top level down to this one, compared
            // ignoring case; a load stops once its object already appears twice, so
            // self-referencing links end. With path A, B, A, B a load of A returns here, while a
            // load of B with path A, B, A still runs.
            if (fromObjects is not null && fromObjects.Count(o => string.Equals(o, databaseObjectName, StringComparison.OrdinalIgnoreCase)) > 1)
            {
                return;
            }

            fromObjects ??= new List<string>();
            fromObjects.Add(databaseObjectName);

            var _fields1 = (await this.connector.GetObjectFields(databaseObjectName));

            var _orderedFields = new List<cField>();
            // Insertion sort by caption ignoring case: each field goes before the first entry
            // whose caption is strictly greater, so equal captions keep their arrival order.
            // Captions b, A, a arrive and end as A, a, b.
            foreach (var _field in _fields1)
            {
                var _inserted = false;
                var _index = 0;
                foreach (var _ordered in _orderedFields)
                {
                    if (string.Compare(_field.Value.Caption, _ordered.Caption, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        _orderedFields.Insert(_index, _field.Value);
                        _inserted = true;
                        break;
                    }
                    _index++;
                }
                if (!_inserted)
                {
                    _orderedFields.Add(_field.Value);
                }
            }

            foreach (var _field in _orderedFields)
            {
                // The second argument tells IsSelectableName whether the field is being listed
                // under a parent.
                if (!cField.IsSelectableName(_field.Name, parentFieldName.Length > 0))
                {
                    continue;
                }

                var _fieldCopy = _field.Copy();
                // The constructor passes the still-null top-level list, so the first selectable
                // field of that load creates it and points myFields at it.
                if (this._fields is null)
                {
                    this._fields = new List<SelectionField>();
                    myFields = this._fields;
                }

                // Names carry the full dotted path while captions carry only the top-level
                // ancestor's caption, since firstParentCaption is reassigned only at top level.
                // Top-level Customer captioned Kunde, then linked field Address, then City
                // captioned Ort gives name Customer.Address.City and caption Kunde - Ort.
                if (parentFieldName.Length > 0)
                {
                    _fieldCopy.Caption = firstParentCaption + CaptionSeparator + _field.Caption;
                    _fieldCopy.Name = parentFieldName + NameSeparator + _field.Name;
                }

                var _selectionField = this.SetField(myFields, _fieldCopy);
                // Only fields linking another object through a selection box get children; their
                // deferred load receives its own copy of the path, so sibling branches don't share
                // it.
                if (_fieldCopy.LinkDatabaseObject?.Length > 0 && _fieldCopy.ControlType == eControlType.Selectionbox)
                {
                    if (parentFieldName.Length == 0)
                    {
                        this.TreeViewFields.Items.Add(_selectionField);
                        // Kept as the caption prefix handed down to every level below this
                        // top-level field.
                        firstParentCaption = _fieldCopy.Caption;
                    }

                    _selectionField.Fields = new List<SelectionField>();
                    this.SetPropertyFields(_selectionField, _selectionField.Fields, _fieldCopy.Name, firstParentCaption, _fieldCopy.LinkDatabaseObject, fromObjects.ToList());
                }
                else if (parentFieldName.Length == 0)
                {
                    this.TreeViewFields.Items.Add(_selectionField);
                }
            }
        }
        /// <summary>
        /// Wraps field in a new node, appends it to myFields and returns it so the caller can
        /// attach children.
        /// </summary>
        private SelectionField SetField(ICollection<SelectionField> myFields, cField field)
        {
            SelectionField _newSelectionField = new(field, field.Name, field.Caption, field.Description!);
            myFields.Add(_newSelectionField);
            return _newSelectionField;
        }
    }
}
