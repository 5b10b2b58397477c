/*
 * Shows the fields of a grid, or of the selection box or grid active in a detail view, as a tree
 * of checkable CFieldNode items whose ticks decide which fields the connector data table carries.
 * ShowFields fetches or copies the field definitions into _fields, builds a node for each
 * selectable field under ParentFieldNode and ticks those already in the table's field list. A
 * field linking to another database object gets a placeholder child; expanding it runs
 * ItemExpanded, which removes the placeholder and adds that object's fields under names of the
 * form parent_field. Each node AddField creates reports property changes to
 * FieldNodePropertyChanged, which edits the table's FieldNames and Fields and reloads the grid
 * through RefreshGrid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexFieldSelection : UserControl, IDisposable
    {
        /// <summary>
        /// Data table of the shown grid or selection box; its FieldNames is read to tick nodes and
        /// edited by FieldNodePropertyChanged, and the grid's DataSetConnectorChanged event
        /// replaces it.
        /// </summary>
        private ServerConnectorDataTable _currentFields;
        private VelrinexDetailViewEx _currentMdv;
        /// <summary>
        /// Field definitions of the shown object keyed by name, extended by LoadWoDetails with
        /// underscore-joined paths of linked fields; FieldNodePropertyChanged takes the cField to
        /// add from here.
        /// </summary>
        private cFields _fields;
        /// <summary>
        /// Grid that RefreshGrid reloads; set from a shown grid or a grid active in a detail view,
        /// otherwise kept from an earlier call.
        /// </summary>
        private VelrinexGrid _currentGrid;
        // The grid or detail view whose fields ShowFields showed last (FilterColumns shows it again).
        private object _shownFrom;
        /// <summary>
        /// Collects handlers attached to nodes and to the grid so Dispose can detach them in one
        /// call.
        /// </summary>
        private readonly EventBindingRegister _myBindings;
        /// <summary>
        /// Root of the tree; its Children become the tree view's ItemsSource in Initialize.
        /// </summary>
        public CFieldNode ParentFieldNode { get; }

        public VelrinexFieldSelection()
        {
            _myBindings = new EventBindingRegister();
            InitializeComponent();
            ParentFieldNode = new CFieldNode();
        }

        public void Dispose()
        {
            // Detaches the handlers registered through _myBindings; the Expanded handler added to
            // the tree view in ShowFields is not among them.
            _myBindings.RemoveAllHandlers();
            _currentFields = null;
            _currentMdv = null;
            _fields = null;
            _currentGrid = null;
        }

        /// <summary>
        ///     Übernimmt die markierten Felder in cFieldNames.
        /// </summary>
        /// <param name="fieldNames">cFieldNames, in das die markierten Felder gesetzt werden.</param>
        /// <param name="fieldNode">Einstiegsnode</param>
        private void SelectFields(cFieldNames fieldNames, CFieldNode fieldNode)
        {
            IEnumerator<CFieldNode> cn = fieldNode.Children.Cast<CFieldNode>().GetEnumerator();
            try
            {
                while (cn.MoveNext())
                {
                    CFieldNode node = cn.Current;

                    // Nodes with children stand for linked objects and are descended into rather
                    // than added themselves.
                    if (node.HasChildren)
                    {
                        SelectFields(fieldNames, node);
                        continue;
                    }

                    // The duplicate check looks at _currentFields.FieldNames;
                    // GetSelectedFieldNames passes that same list as fieldNames, so each checked
                    // name is added once.
                    if (node.IsChecked == true && !_currentFields.FieldNames.Contains(node.FieldName)) fieldNames.Add(node.FieldName);
                }
            }
            finally
            {
                cn.Dispose();
            }
        }

        /// <summary>
        ///     Setzt alle markierten Felder des Selektionsfensters in cFieldNames.
        /// </summary>
        /// <param name="fieldNames">cFieldNames, in das die Felder gesetzt werden.</param>
        /// <param name="fieldNode">Node, dessen Felder durchwandert werden.</param>
        private void AssignFields(cFieldNames fieldNames, CFieldNode fieldNode)
        {
            IEnumerator<CFieldNode> cn = fieldNode.Children.Cast<CFieldNode>().GetEnumerator();
            try
            {
                while (cn.MoveNext())
                {
                    CFieldNode node = cn.Current;

                    if (node.HasChildren)
                    {
                        AssignFields(fieldNames, node);
                        continue;
                    }

                    // Unlike SelectFields there is no duplicate check: every checked leaf is
                    // appended in tree order.
                    if (node.IsChecked == true) fieldNames.Add(node.FieldName);
                }
            }
            finally
            {
                cn.Dispose();
            }
        }

        /// <summary>
        ///     Liefert eine cFieldNames mit den ausgewählten Feldern zurück.
        /// </summary>
        /// <param name="bNew">Soll eine neue Liste erstellt werden?</param>
        public cFieldNames GetSelectedFieldNames(bool bNew)
        {
            // Merging into the existing list happens only when bNew is false and the table already
            // has a non-empty field list; otherwise a fresh list is built below.
            if (!bNew && _currentFields?.FieldNames != null && _currentFields.FieldNames.Count != 0)
            {
                IEnumerator<CFieldNode> cn = ParentFieldNode.Children.Cast<CFieldNode>().GetEnumerator();
                try
                {
                    while (cn.MoveNext())
                    {
                        CFieldNode node = cn.Current;

                        if (node.HasChildren)
                        {
                            SelectFields(_currentFields.FieldNames, node);
                            continue;
                        }

                        // Checked fields missing from the table's list are appended in place, so
                        // the returned list is the table's own instance, not a copy.
                        if (node.IsChecked == true && !_currentFields.FieldNames.Contains(node.FieldName)) _currentFields.FieldNames.Add(node.FieldName);
                    }
                }
                finally
                {
                    cn.Dispose();
                }

                return _currentFields.FieldNames;
            }

            // The fresh list starts with a fixed text entry, followed by every checked leaf in
            // tree order; ticking Name and Customer_City yields three entries.
            cFieldNames list = new cFieldNames();
            list.Add("Wieder auf ein Objekt klicken für Felder.");

            IEnumerator<CFieldNode> childEnumerator = ParentFieldNode.Children.Cast<CFieldNode>().GetEnumerator();
            try
            {
                while (childEnumerator.MoveNext())
                {
                    CFieldNode node = childEnumerator.Current;

                    if (node.HasChildren)
                    {
                        AssignFields(list, node);
                        continue;
                    }

                    if (node.IsChecked == true) list.Add(node.FieldName);
                }
            }
            finally
            {
                childEnumerator.Dispose();
            }

            return list;
        }

        /// <summary>
        ///     Erstellt in fieldNode einen neuen Node mit den Angaben xName und xCaption und liefert eine Referenz
        ///     auf diese neue Node.
        /// </summary>
        /// <param name="fieldNode">Der Node, in dem die Node hinzugefügt werden.</param>
        /// <param name="xName">Der Name des Fields, relativ zu fieldNode.</param>
        /// <param name="xFieldName">Der vollständige Name des Fields.</param>
        /// <param name="xCaption">Der Caption des Fields.</param>
        /// <param name="xTag">Object für Tag.</param>
        private CFieldNode AddField(CFieldNode fieldNode, string xName, string xFieldName, string xCaption, object xTag)
        {
            // Only an underscore after the first character splits the name: the part before it
            // names an existing child node and the rest is placed beneath it. For example
            // Customer_City looks for child Customer and creates City there, while City or _City
            // is created directly in fieldNode.
            int aIndex = xName.IndexOf("_", StringComparison.Ordinal);

            if (aIndex > 0)
            {
                string aString = xName.Substring(0, aIndex);

                // Select is lazy, so FirstOrDefault descends into the first child with that name
                // only; with no such child nothing is created and null is returned.
                return fieldNode.Children.Cast<CFieldNode>()
                    .Where(node => node.Name == aString)
                    .Select(node => AddField(node, xName.Substring(aIndex + 1, xName.Length - aIndex - 1), xFieldName, xCaption, xTag))
                    .FirstOrDefault();
            }

            CFieldNode childNode = new CFieldNode();
            // FieldName keeps the full path while Name keeps only the last segment, which later
            // AddField calls match on.
            childNode.FieldName = xFieldName;
            childNode.Name = xName;
            childNode.Caption = xCaption;
            childNode.Tag = xTag;

            // Registered through _myBindings so Dispose can detach it again.
            _myBindings.AddHandler<PropertyChangedEventArgs>(childNode, NameLookup.Get(107186), FieldNodePropertyChanged);

            fieldNode.Children.Add(childNode);

            return childNode;
        }

        public CFieldNode AddField(string xName, string xCaption, object xTag)
        {
            // The name serves both as the path from the root and as the node's full field name.
            return AddField(ParentFieldNode, xName, xName, xCaption, xTag);
        }

        private void AddPlaceholderField(string fromField, string databaseObjectName, cFieldNames fieldNames, List<string> fromObjects)
        {
            // The context travels in the node's Tag, so the linked object's fields are fetched
            // only when ItemExpanded meets this node.
            FieldSelectionContext fieldSelection = new FieldSelectionContext();
            fieldSelection.SetObjectName(fromField);
            fieldSelection.DatabaseObjectName = databaseObjectName;
            fieldSelection.FieldNames = fieldNames;
            fieldSelection.SetFromObjectKeys(fromObjects);

            // ItemExpanded recognises the placeholder by finding the looked-up suffix in its
            // FieldName.
            AddField(fromField + NameLookup.Get(5138), NameLookup.Get(5162), fieldSelection);
        }

        private async Task LoadWoDetails(IServerConnector connector, string fromField, string databaseObjectName, cFieldNames fieldNames, List<string> fromObjects, bool enableVisibilityLevel = true)
        {
            // Adds the fields of databaseObjectName, sorted by caption, below the node whose path
            // is fromField.
            bool load = true;

            // Stops endless nesting through objects that link back: loading is skipped once the
            // object already appears twice in the chain. With fromObjects Order, Customer, Order
            // and databaseObjectName Order, count reaches 2 and nothing loads; with one Order it
            // loads.
            if (fromObjects != null)
            {
                int count = 0;
                foreach (string o in fromObjects.Where(o => o == databaseObjectName))
                {
                    count++;
                    if (count > 1) load = false;
                }
            }

            if (!load) return;

            if (fromObjects == null) fromObjects = new List<string>();
            // The chain grows in place, so the list passed in, such as the one held in a
            // placeholder's context, grows with it.
            fromObjects.Add(databaseObjectName);

            cFields fields = await connector.GetObjectFields(databaseObjectName, false);

            var newlist = new List<cField>();
            // When enableVisibilityLevel is false, as ItemExpanded passes, the field with the
            // looked-up name is left out.
            foreach (KeyValuePair<string, cField> f in fields.Where(f => enableVisibilityLevel || f.Value.Name != NameLookup.Get(29084)))
            {
                // Insertion sort by caption ignoring case: a field goes before the first entry
                // with a greater caption, so equal captions keep the order the server returned
                // them in.
                int i = 0;
                bool add = true;
                foreach (var t in newlist)
                {
                    if (string.Compare(f.Value.Caption, t.Caption, StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        newlist.Insert(i, f.Value);
                        add = false;
                        break;
                    }
                    i++;
                }

                if (add)
                {
                    newlist.Add(f.Value);
                }
            }

            foreach (cField f in newlist)
            {
                // Selectability is tested with true here, while ShowFields passes false for
                // top-level fields.
                if (!cField.IsSelectableName(f.Name, true)) continue;

                string name = fromField + "_" + f.Name;

                // The underscore-joined name makes AddField descend from the root to the node of
                // fromField.
                CFieldNode fieldNode = AddField(name, f.Caption, f);

                // Registered in _fields so ticking this nested node later can find its cField.
                if (!_fields.ContainsKey(name)) _fields.Add(name, f);

                if (!string.IsNullOrEmpty(f.LinkDatabaseObject) && f.ControlType == eControlType.Selectionbox)
                {
                    // Each placeholder gets its own copy of the chain, so sibling links do not
                    // share visited objects; linked fields are never ticked here.
                    AddPlaceholderField(name, f.LinkDatabaseObject, fieldNames, fromObjects.ToList());
                    continue;
                }

                if (fieldNames != null && ContainsFieldName(fieldNames, fromField + "_" + f.Name))
                {
                    fieldNode.IsChecked = true;
                }
            }
        }

        private async void ItemExpanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem trvi = e.OriginalSource as TreeViewItem;

            // Loading happens only when the item's one child is a placeholder; once loaded the
            // placeholder is gone, so expanding again does nothing.
            if (trvi == null || trvi.Items.Count != 1) return;

            CFieldNode fieldNode = trvi.Items[0] as CFieldNode;

            if (fieldNode == null || fieldNode.FieldName.IndexOf(NameLookup.Get(5138), StringComparison.Ordinal) < 0) return;

            CFieldNode parentNode = trvi.Header as CFieldNode;

            if (parentNode != null)
            {
                // The placeholder is removed before loading; fieldNode still references it, so its
                // context stays readable below.
                parentNode.Children.Clear();
            }

            try
            {
                FieldSelectionContext fieldSelection = fieldNode.Tag as FieldSelectionContext;

                if (fieldSelection == null) return;

                // Passing false leaves the looked-up field out of nested objects.
                await LoadWoDetails(
                    _currentFields.Connector,
                    fieldSelection.GetObjectName(),
                    fieldSelection.DatabaseObjectName,
                    fieldSelection.FieldNames,
                    fieldSelection.GetFromObjectKeys(),
                    false
                );
            }
            catch (UnauthorizedAccessException ynx)
            {
                // An access error while fetching is only logged; the item then stays empty because
                // the placeholder is already removed.
                this.LogError(ynx, NameLookup.Get(169018));
            }
        }

        /// <summary>
        /// Shows the fields of the grid or detail view shown last again, limited to those whose
        /// caption or name holds the search text (the settings bar's field search).
        /// </summary>
        public Task FilterColumns(string searchString)
        {
            // Before any ShowFields call there is nothing to filter, so a completed task is
            // returned.
            return _shownFrom is null ? Task.CompletedTask : ShowFields(_shownFrom, searchString);
        }

        public async Task ShowFields(object fromObject, string searchString = null)
        {
            _shownFrom = fromObject;
            // ItemExpanded is attached here, so placeholders can load only after fields have been
            // shown.
            treeViewFields.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(ItemExpanded));

            VelrinexGrid grid = fromObject as VelrinexGrid;

            if (grid != null)
            {
                _currentGrid = grid;

                // Lets a new data table on the grid replace _currentFields through
                // GridDataSetConnectorChanged.
                _myBindings.AddHandler<GridSetConnectorDataTableEventArgs>(_currentGrid, "DataSetConnectorChanged", GridDataSetConnectorChanged);

                _currentFields = _currentGrid.ConnectorDataTable;

                // While the grid is dragging, the fields are copied from the table already held
                // without a server call; otherwise the object's full field list is fetched.
                if (_currentGrid.isDragging)
                {
                    _fields = new cFields();
                    foreach (KeyValuePair<string, cField> kvpF in _currentFields.Fields)
                    {
                        _fields.Add(kvpF.Key, kvpF.Value);
                    }
                }
                else
                {
                    _fields = await _currentFields.Connector.GetObjectFields(_currentFields.ObjectName, false);
                }
            }
            else if (fromObject is VelrinexDetailViewEx)
            {
                _currentMdv = (VelrinexDetailViewEx) fromObject;

                // The detail view's active control decides what is shown: a control field with a
                // selection box, or a grid; with neither, state from the previous call stays.
                VelrinexControlField controlField = _currentMdv.ActiveControl as VelrinexControlField;

                if (controlField != null)
                {
                    if (controlField.SelectionBox != null)
                    {
                        _currentFields = controlField.SelectionBox.ConnectorDataTable;
                        _fields = await _currentMdv.Connector.GetObjectFields(controlField.SelectionBox.DatabaseObjectName, false);
                    }
                }
                else if (_currentMdv.ActiveControl is VelrinexGrid)
                {
                    _currentGrid = (VelrinexGrid) _currentMdv.ActiveControl;
                    _currentFields = _currentGrid.ConnectorDataTable;
                    _fields = await _currentFields.Connector.GetObjectFields(_currentFields.ObjectName, false);
                }
            }

            if (_currentFields != null)
            {
                // A null searchString keeps every field; otherwise the text must occur in caption
                // or name ignoring case, so ord matches Order and SortOrder. The result is ordered
                // by caption.
                var list = _fields
                    .Where(f => searchString == null
                                || f.Value.Caption.ToLower().Contains(searchString.ToLower())
                                || f.Value.Name.ToLower().Contains(searchString.ToLower()))
                    .Select(f => f.Value)
                    .ToList()
                    .OrderBy(f => f.Caption);

                foreach (cField f in list)
                {
                    if (!cField.IsSelectableName(f.Name, false)) continue;

                    CFieldNode fieldNode = AddField(f.Name, f.Caption, f);

                    if (f.LinkDatabaseObject?.Length > 0 && f.ControlType == eControlType.Selectionbox)
                    {
                        // The chain starts with the shown object so LoadWoDetails counts it when
                        // links lead back to it.
                        AddPlaceholderField(f.Name, f.LinkDatabaseObject, _currentFields.FieldNames, new List<string> { _currentFields.ObjectName });
                        continue;
                    }

                    // AddField returns null when the name's prefix matches no node.
                    if (fieldNode == null) continue;

                    // Names are compared exactly through ContainsFieldName.
                    if (_currentFields.FieldNames == null || ContainsFieldName(_currentFields.FieldNames, f.Name))
                    {
                        fieldNode.IsChecked = true;
                    }
                }
            }

            // Binds ParentFieldNode's children to the tree view.
            Initialize();
        }

        private void GridDataSetConnectorChanged(object sender, GridSetConnectorDataTableEventArgs e)
        {
            // Keeps ticks applied to whatever table the grid now uses.
            _currentFields = e.ConnectorDataTable;
        }

        private async void FieldNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes while the control is not loaded are ignored, so they neither edit the table
            // nor reload the grid.
            if (!IsLoaded) return;

            // Only the property named by the looked-up constant counts.
            if (e.PropertyName != NameLookup.Get(45076)) return;

            CFieldNode fieldNode = sender as CFieldNode;

            // Only leaves map to fields; nodes with children are groups of linked fields.
            if (fieldNode == null || fieldNode.HasChildren) return;

            bool changed = false;

            if (fieldNode.IsChecked == true)
            {
                // A missing field list shows every field of the table, so there is none to add to;
                // RefreshGrid builds it if the ticked field is new to the table.
                if (_currentFields.FieldNames != null && !_currentFields.FieldNames.Contains(fieldNode.FieldName))
                {
                    _currentFields.FieldNames.Add(fieldNode.FieldName);
                    changed = true;
                }

                if (!_currentFields.Fields.ContainsKey(fieldNode.FieldName))
                {
                    // The cField is looked up in _fields by full path, which covers both top-level
                    // and nested names.
                    _currentFields.Fields.Add(fieldNode.FieldName, _fields[fieldNode.FieldName]);
                    changed = true;
                }
            }
            else
            {
                // Clearing always counts as a change, even when the field was not in the list, so
                // the grid reloads anyway; a missing list is then built by RefreshGrid.
                _currentFields.FieldNames?.Remove(fieldNode.FieldName);
                _currentFields.Fields.Remove(fieldNode.FieldName);
                changed = true;
            }

            if (changed)
            {
                await RefreshGrid();
            }
        }

        private bool ContainsFieldName(cFieldNames fieldNames, string fieldName)
        {
            // Exact, case-sensitive comparison of each entry.
            return fieldNames.Any(xFieldName => xFieldName == fieldName);
        }

        private void Initialize()
        {
            ParentFieldNode.Initialize();
            treeViewFields.ItemsSource = ParentFieldNode.Children;
        }

        private async Task RefreshGrid()
        {
            // With no field list yet, one is built from all checked nodes before the grid reloads.
            if (_currentFields.FieldNames == null)
            {
                _currentFields.FieldNames = GetSelectedFieldNames(true);
            }

            await _currentGrid.LoadData(true);
        }

        /// <summary>
        /// State a placeholder node keeps in its Tag: its parent node's path, the linked database
        /// object, the field list used to tick loaded fields, and the chain of objects already
        /// visited.
        /// </summary>
        private class FieldSelectionContext
        {
            private string _objectName;
            private List<string> _fromObjectKeys;

            public string GetObjectName()
            {
                return _objectName;
            }

            public void SetObjectName(string value)
            {
                _objectName = value;
            }

            public string DatabaseObjectName { get; set; }

            public cFieldNames FieldNames { get; set; }

            public List<string> GetFromObjectKeys()
            {
                return _fromObjectKeys;
            }

            public void SetFromObjectKeys(List<string> value)
            {
                _fromObjectKeys = value;
            }
        }
    }
}
