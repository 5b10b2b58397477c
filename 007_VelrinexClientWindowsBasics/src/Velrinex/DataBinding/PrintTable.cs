/*
 * Builds a nested, report-readable table tree from server data. The async factory wraps either one
 * connector row, when there is no base table, or one PrintRow per base-table row, and registers
 * the result with the provider. While the nesting level is below the depth of the used field
 * paths, it preloads child objects. Preloading asks the connector for child database objects,
 * opens a child data table filtered by the parent rows' link values, and recursively builds a
 * PrintTable one level deeper. After each nested table is built, a parent-child relation is added
 * to the provider. Rows narrows the rows by RelationValue, and ApplySort replaces PrintRows with a
 * sorted copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Sorting;
using Velrinex.Types;

namespace Velrinex.DataBinding
{
    public class PrintTable : ServerConnectorDataTable, evrilix.Reporting.DataProviders.ITable, evrilix.Reporting.DataProviders.ICanHandleUsedIdentifiers
    {
        #region Factory

        /// <summary>
        /// Backing rows for Count, Rows and SortDescriptions; ApplySort reassigns the whole list
        /// instead of sorting it in place.
        /// </summary>
        internal List<PrintRow> PrintRows;

        /// <summary>
        /// Dotted field paths used by the report. They are passed unchanged to every nested table
        /// and decide which children load and how deep the recursion goes.
        /// </summary>
        private List<string> _usedFields;
        private readonly IServerConnectorDataTable _base;
        private readonly DataTableProvider _provider;
        private readonly IServerConnector _connector;
        private readonly string _realName;
        private readonly string _tableName;
        private readonly int _tableLevel;
        /// <summary>
        /// Key path of child objects from the root, joined with the resource separator. It is set
        /// to empty before the first recursion and extended with each child key for the nested
        /// table.
        /// </summary>
        private string _namespace;
        private IEnumerable<string> _selectedFields;
        private IEnumerable<string> _selectedChildObjects;

        /// <summary>
        /// Column compared with RelationValue in Rows; it is only read when RelationValue is
        /// non-null.
        /// </summary>
        public string ChieldField { get; set; }

        public object RelationValue { get; set; }

        /// <summary>
        /// Rows are filled before the table is added to the provider, so a parent is registered
        /// before any nested tables that InitializeByConnector creates. The caller adds the
        /// relation only after the recursive call returns.
        /// </summary>
        public static async Task<PrintTable> GetPrinttable(IServerConnector connector, string tableName, string realName, DataTableProvider provider,
                                                           int tableLevel, IServerConnectorDataTable @base, List<string> usedFields,
                                                           IEnumerable<string> selectedFields = null, IEnumerable<string> selectedChildObjects = null,
                                                           string? @namespace = null, bool getBlobFieldValue = false)
        {
            PrintTable result = new(connector, tableName, realName, provider, tableLevel, @base, usedFields, selectedFields, selectedChildObjects, @namespace,
                                    getBlobFieldValue);
            // Without a base table, exactly one row is fetched from the connector for this table
            // name.
            if (@base == null)
            {
                result.PrintRows.Add(await PrintRow.GetPrintRow(connector, tableName, provider, selectedFields));
            }
            else
            {
                foreach (IDataRow row in @base.Table.Rows)
                {
                    // One PrintRow per base row, kept in base-row order.
                    PrintRow prow = await PrintRow.GetPrintRow(row, @base, tableName, provider, connector, result._usedFields, result._selectedFields.ToList());

                    result.PrintRows.Add(prow);
                }
            }

            result._provider._tables.Add(result);

            // Recursion stops once the level reaches the largest segment count among used fields
            // starting with tableName. For example, "A.B.C" with tableName "A" gives 3, so levels
            // 1 and 2 preload and level 3 does not. No used fields gives 4, and no matching field
            // gives 0 through the concatenated zero, so nothing preloads.
            if (tableLevel < GetMaxFieldDepth(usedFields, tableName))
            {
                await result.InitializeByConnector();
            }

            return result;
        }

        private PrintTable(IServerConnector connector, string tableName, string realName, DataTableProvider provider, int tableLevel,
                           IServerConnectorDataTable @base, List<string> usedFields, IEnumerable<string> selectedFields = null,
                           IEnumerable<string> selectedChildObjects = null, string? @namespace = null, bool getBlobFieldValue = false)
            : base(connector, tableName)
        {
            _namespace = @namespace;
            _provider  = provider;
            PrintRows  = new List<PrintRow>();
            // Without an explicit selection, the selection comes from the used fields by stripping
            // realName and the one character after it. For example, realName "Order" turns
            // "Order.Date" into "Date". Fields that do not start with realName are kept whole.
            if (selectedFields == null && usedFields != null)
            {
                List<string> fields = new();
                foreach (string usedField in usedFields)
                {
                    fields.Add(usedField.StartsWith(realName)
                                   ? usedField.Substring(realName.Length + 1, usedField.Length - realName.Length - 1)
                                   : usedField);
                }

                selectedFields = fields;
            }

            _connector            = connector;
            _tableLevel           = tableLevel;
            _tableName            = tableName;
            _realName             = realName;
            _usedFields           = usedFields;
            _base                 = @base;
            _selectedFields       = selectedFields;
            _selectedChildObjects = selectedChildObjects;
            GetBlobFieldValue     = getBlobFieldValue;
        }

        /// <summary>
        /// Only the first dotted segment is checked against three resource names. When it matches,
        /// each later segment's base name is compared with two more, and any hit triggers a single
        /// preload. Because the loop starts at 1, a name without a dot never preloads here.
        /// </summary>
        private async Task InitializeByConnector()
        {
            string[] s = _tableName.Split('.');
            bool loadChildren = false;
            for (int i = 1; i < s.Length; i++)
            {
                string rootTable = s[0];
                if (rootTable != ResourceLookup.GetString(3014) && rootTable != ResourceLookup.GetString(3064) &&
                    rootTable != ResourceLookup.GetString(2946))
                {
                    continue;
                }

                string name = _connector.GetDatabaseObjectBaseName(s[i]);
                if (name == ResourceLookup.GetString(2748) || name == ResourceLookup.GetString(2776))
                {
                    loadChildren = true;
                }
            }

            if (loadChildren)
            {
                await GetFields(_selectedFields, _selectedChildObjects, null);
            }
        }

        #endregion

        #region Interface-Implementations

        /// <summary>
        /// Replaces the used-field list with a copy. This affects preloads and nested tables
        /// created afterwards, not rows that are already built.
        /// </summary>
        public void SetUsedIdentifiers(ReadOnlyCollection<string> identifiers)
        {
            _usedFields = identifiers.ToList();
        }

        public void ApplyFilter(string? filter)
        {
            throw new NotSupportedException();
        }

        public void ApplySort(string? sortDescription)
        {
            // Each tab-separated part becomes a (column, direction) pair, and the sorted result
            // replaces PrintRows.
            List<Tuple<string, string>> tupleList = sortDescription.Split('\t', StringSplitOptions.None).Select(SortStringHelper).ToList();
            PrintRows = SortExtensions.ApplySortExpressions<PrintRow>(PrintRows, tupleList).ToList();

            static Tuple<string, string> SortStringHelper(string sortPtart)
            {
                string s = sortPtart;
                // Direction depends on whether the part ends with a resource suffix. Either way
                // the last two characters are cut, so a 6-character part yields a 4-character
                // column name.
                return sortPtart.EndsWith(ResourceLookup.GetString(6088))
                    ? new Tuple<string, string>(s[..(s.Length - 2)], ResourceLookup.GetString(9772))
                    : new Tuple<string, string>(s[..(s.Length - 2)], ResourceLookup.GetString(1302));
            }
        }

        #endregion Interface-Implementations

        #region Properties

        #region public int Count

        public int Count => PrintRows.Count;

        #endregion public int Count

        #region public IEnumerable<ITableRow> Rows

        public IEnumerable<ITableRow> Rows
        {
            get
            {
                // Without RelationValue every row is returned as a new list. Whether this table is
                // a relation child only changes the copying path, not the content.
                if (RelationValue == null)
                {
                    ITableRelation relation = _provider.Relations.FirstOrDefault(tr => tr.ChildTableName == TableName);
                    if (relation == null)
                    {
                        return PrintRows.ToList<ITableRow>();
                    }

                    List<PrintRow> result = new();
                    result.AddRange(PrintRows.ToList());
                    return result.ToList<ITableRow>();
                }

                // Rows are matched by comparing the string forms of the ChieldField content and
                // RelationValue, so the number 5 and the text "5" match.
                return PrintRows.Where(a => a.GetColByName(ChieldField).Content.ToString() == RelationValue.ToString()).ToList().ToList<ITableRow>();
            }
        }

        #endregion public IEnumerable<ITableRow> Rows

        #region public ITableRow SchemaRow

        /// <summary>
        /// Builds a fresh row from realName with no field selection on every access, waiting
        /// synchronously through ResultOnUi.
        /// </summary>
        public ITableRow SchemaRow => TaskExtension.ResultOnUi(PrintRow.GetPrintRow(_connector, _realName, _provider, null));

        #endregion public ITableRow SchemaRow

        #region public ReadOnlyCollection<string> SortDescriptions

        /// <summary>
        /// Uses the first row's undotted columns, meaning this table's own columns, not nested
        /// paths. Each gives an ascending and a descending string, and the list is sorted
        /// alphabetically, so two columns give four entries. With no rows it is empty.
        /// </summary>
        public ReadOnlyCollection<string> SortDescriptions
        {
            get
            {
                List<string> sortings = new();
                if (PrintRows.Count > 0)
                {
                    PrintRow firstRow = PrintRows[0];
                    sortings.AddRange(firstRow._Columns.Where(c => !c.ColumnName.Contains('.')).ToList().ConvertAll(SortingDescriptionASC));
                    sortings.AddRange(firstRow._Columns.Where(c => !c.ColumnName.Contains('.')).ToList().ConvertAll(SortingDescriptionDESC));
                    return sortings.OrderBy(r => r).ToList().AsReadOnly();
                }

                return sortings.OrderBy(r => r).ToList().AsReadOnly();
            }
        }

        #endregion public ReadOnlyCollection<string> SortDescriptions

        #region public bool SupportsAdvancedSorting

        public bool SupportsAdvancedSorting => true;

        #endregion public bool SupportsAdvancedSorting

        #region public bool SupportsCount

        public bool SupportsCount => true;

        #endregion public bool SupportsCount

        #region public bool SupportsFiltering

        public bool SupportsFiltering => true;

        #endregion public bool SupportsFiltering

        #region public bool SupportsSorting

        public bool SupportsSorting => true;

        #endregion public bool SupportsSorting

        /// <summary>
        /// Rows and GetFields use this name to match relations and to build child prefixes.
        /// </summary>
        public new string TableName => base.ObjectName;

        #endregion Properties

        #region Helpers

        private static int GetMaxFieldDepth(List<string> usedFields, string fieldName)
        {
            if (usedFields == null || usedFields.Count == 0)
            {
                return 4;
            }

            return usedFields.Where(us => us.StartsWith(fieldName))
                             .Select(field => field.Split('.', StringSplitOptions.None).Length)
                             .Concat(new int[1])
                             .Max();
        }

        /// <summary>
        /// Takes the segment after outputLevel from a dotted path: "A.B.C" at outputLevel 1 gives
        /// "C", and "A.B" is ignored. Without a grandchild list the segment is added once. Segments
        /// naming a grandchild object are skipped and left to deeper recursion. Otherwise the first
        /// prefix.Length+1 characters of the input are added, then the segment if it is missing.
        /// </summary>
        public static void ConvertToCfield(string prefix, string input, int outputLevel, cFieldNames target, cChildDatabaseObjects childs)
        {
            string[] inpSplitArray = input.Split('.', StringSplitOptions.None);

            if (inpSplitArray.Length <= outputLevel + 1)
            {
                return;
            }

            string childName = inpSplitArray[outputLevel + 1];
            if (childs == null)
            {
                if (!target.Contains(childName))
                {
                    target.Add(childName);
                }

                return;
            }

            if (childs.Any(ct => ct.Value.DatabaseObjectName == childName))
            {
                return;
            }

            target.Add(input[..(prefix.Length + 1)]);
            if (!target.Contains(childName))
            {
                target.Add(childName);
            }
        }

        /// <summary>
        /// Both descriptions fill a resource format string with the column name.
        /// </summary>
        public static string SortingDescriptionASC(PrintColumn pf) =>
            string.Format(ResourceLookup.GetString(1274), pf.ColumnName);

        public static string SortingDescriptionDESC(PrintColumn pf) =>
            string.Format(ResourceLookup.GetString(1288), pf.ColumnName);

        /// <summary>
        /// Adds orderField to target only if fieldNames lacks it. Callers pass the same collection
        /// twice, so this works as add-if-missing.
        /// </summary>
        private static void AddOrderField(string orderField, cFieldNames fieldNames, List<string> target)
        {
            cOrderBy orderBy = new();
            orderBy.OrderByFields.Add(new cOrderByField(orderField, true));
            foreach (cOrderByField cof in orderBy.OrderByFields.Where(obf => !fieldNames.Contains(obf.FieldName)))
            {
                target.Add(cof.FieldName);
            }
        }

        #endregion Helpers

        #region Preload

        /// <summary>
        /// Selects the child objects, opens each child's rows filtered by the base rows, recurses
        /// one level deeper, and records a relation per child.
        /// </summary>
        private async Task GetFields(IEnumerable<string> selFields, IEnumerable<string> selectedChildObjects, List<string> additionalFields = null)
        {
            cChildDatabaseObjects childObjects = await _connector.GetObjectChildDatabaseObjects(_realName);
            // Without child objects nothing is preloaded and no relations are added.
            if (childObjects == null)
            {
                return;
            }

            string separator = ResourceLookup.GetString(1088);
            List<string> selectedFieldNames = selFields?.ToList();

            // A child is chosen in three cases. Either no child selection was given, a selected
            // child ends with its key, or a dotted selected field starts with its key (prefixed by
            // the namespace when one is set). The && binds before the last ||.
            IEnumerable<KeyValuePair<string, cChildDatabaseObject>> selectedChildren = childObjects.Where(
                cht => selectedChildObjects == null
                       || selectedChildObjects.Where(scho => scho != null).Any(scho => scho.EndsWith(cht.Key))
                       || selectedFieldNames != null
                       && selectedFieldNames.Where(sf => sf != null)
                                            .Any(sf => sf.Contains('.')
                                                       && sf.StartsWith(string.IsNullOrEmpty(_namespace)
                                                                            ? cht.Key
                                                                            : string.Concat(_namespace, separator, cht.Key))));

            foreach (KeyValuePair<string, cChildDatabaseObject> a in selectedChildren)
            {
                cChildDatabaseObject childObject = a.Value;
                // This prefix is both the nested table's name and the relation's child name, which
                // is how the nested table's Rows finds the relation.
                string prefixName = string.Concat(TableName, separator, childObject.DatabaseObjectName);

                PrintTableRelation relation = new();
                Dictionary<string, object> parameters = new() { { ResourceLookup.GetString(9784), TableName } };
                relation.RelationName     = prefixName;
                relation.ParentTableName  = TableName;
                relation.ChildTableName   = prefixName;
                relation.ParentColumnName = childObject.ParentFieldName;
                relation.ChildColumnName  = childObject.LinkFieldName;

                // The link columns are added to the selection so the nested rows carry the values
                // that relations compare.
                if (selectedFieldNames != null && !string.IsNullOrEmpty(childObject.ParentFieldName))
                {
                    string parentField = _realName == TableName
                                             ? childObject.ParentFieldName
                                             : string.Concat(TableName, separator, childObject.ParentFieldName);
                    if (!selectedFieldNames.Contains(parentField))
                    {
                        selectedFieldNames.Add(childObject.ParentFieldName);
                    }
                }

                if (selectedFieldNames != null && !string.IsNullOrEmpty(childObject.LinkFieldName))
                {
                    string childField = string.Concat(childObject.Name, separator, childObject.LinkFieldName);
                    if (!selectedFieldNames.Contains(childField))
                    {
                        selectedFieldNames.Add(childField);
                    }
                }

                IServerConnectorDataTable childTable = null;
                // Without base rows, no child data is opened and childTable stays null, so the
                // nested table gets a single connector row.
                if (_base != null)
                {
                    // Children that no used field passes through are skipped entirely, including
                    // their relation.
                    if (!_usedFields.Any(f => f.StartsWith(prefixName + separator)))
                    {
                        continue;
                    }

                    cChildDatabaseObjects grandChildObjects = await _connector.GetObjectChildDatabaseObjects(childObject.DatabaseObjectName);
                    cFieldNames fieldNames = new();
                    _usedFields.Where(f => f.StartsWith(prefixName + separator)).ToList()
                               .ForEach(u => ConvertToCfield(prefixName, u, _tableLevel, fieldNames, grandChildObjects));

                    // This resource field is always added to the child's field list. The parameter
                    // step reads the same key from the base rows.
                    if (!fieldNames.Contains(ResourceLookup.GetString(762)))
                    {
                        fieldNames.Add(ResourceLookup.GetString(762));
                    }

                    cFilter filter      = new();
                    cFilter childFilter = new();

                    // Only at level 1, and for one child base name, a not-null comparison on a
                    // resource field is added and that field is selected. Other children only get
                    // an order field, chosen by name.
                    if (_tableLevel == 1 && Connector.GetDatabaseObjectBaseName(childObject.DatabaseObjectName) == ResourceLookup.GetString(2776))
                    {
                        filter.Comparisons.Add(new cFilterComparison(ResourceLookup.GetString(9820), eFieldComparison.Unequal, null));
                        if (!fieldNames.Contains(ResourceLookup.GetString(9820)))
                        {
                            fieldNames.Add(ResourceLookup.GetString(9820));
                        }

                        AddOrderField(ResourceLookup.GetString(2628), fieldNames, fieldNames);
                    }
                    else
                    {
                        string realTableName = Connector.GetDatabaseObjectBaseName(childObject.DatabaseObjectName);
                        if (realTableName == ResourceLookup.GetString(9852))
                        {
                            AddOrderField(ResourceLookup.GetString(2628), fieldNames, fieldNames);
                        }
                        else if (realTableName == ResourceLookup.GetString(9922))
                        {
                            AddOrderField(ResourceLookup.GetString(9976), fieldNames, fieldNames);
                        }
                        else if (childObject.DatabaseObjectName == ResourceLookup.GetString(10020))
                        {
                            AddOrderField(ResourceLookup.GetString(10068), fieldNames, fieldNames);
                        }
                    }

                    // The OR group starts with one fixed resource value and gets one comparison
                    // per base row on the parent field. Three base rows give four comparisons.
                    childFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, childObject.LinkFieldName, eFieldComparison.Equal,
                                                                      ResourceLookup.GetString(10080)));
                    for (int i = 0; i < _base.RowCount; i++)
                    {
                        childFilter.Comparisons.Add(new cFilterComparison(eFieldConjunction.OR, childObject.LinkFieldName, eFieldComparison.Equal,
                                                                          _base.Rows[i][childObject.ParentFieldName]));

                        // The ContainsKey guards mean the parameters keep only the first base
                        // row's values.
                        if (!parameters.ContainsKey(ResourceLookup.GetString(10158)))
                        {
                            parameters.Add(ResourceLookup.GetString(10158), _base.Rows[i][ResourceLookup.GetString(762)]);
                        }

                        if (!parameters.ContainsKey(ResourceLookup.GetString(10182)))
                        {
                            parameters.Add(ResourceLookup.GetString(10182), _base.Rows[i][childObject.ParentFieldName]);
                        }

                        if (!parameters.ContainsKey(ResourceLookup.GetString(10206)))
                        {
                            parameters.Add(ResourceLookup.GetString(10206), childObject.ParentFieldName);
                        }
                    }

                    // When the level-1 comparison exists, the child OR group is ANDed to it;
                    // otherwise the child group is the whole filter.
                    if (filter.Comparisons.Count > 0)
                    {
                        filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, childFilter));
                    }
                    else
                    {
                        filter = childFilter;
                    }

                    ServerConnectorDataTable dataTable = new(Connector, childObject.DatabaseObjectName, fieldNames);
                    dataTable.Attributes = parameters;
                    childTable = dataTable;

                    // Bulk filtering is enabled once at least one base row has added a comparison
                    // beyond the fixed one.
                    if (childFilter.Comparisons.Count > 1)
                    {
                        dataTable.UseBulkFilter = true;
                    }

                    await childTable.Open(filter, null);

                    _provider.printServerHelper.LoadVariableValues(childTable);
                }

                // A blank row is added to an empty child table so the nested table still gets one
                // PrintRow from the base-row loop.
                if (childTable != null && childTable.RowCount == 0)
                {
                    childTable.Rows.Add(childTable.Table.NewRow());
                }

                if (_namespace == null)
                {
                    _namespace = string.Empty;
                }

                // Recurses one level deeper with the possibly extended selection. The nested table
                // registers itself with the provider before this relation is added.
                await GetPrinttable(_connector, prefixName, childObject.DatabaseObjectName, _provider, _tableLevel + 1, childTable, _usedFields, selectedFieldNames,
                                    selectedChildObjects,
                                    string.IsNullOrEmpty(_namespace) ? a.Key : string.Concat(_namespace, separator, a.Key));

                _provider.relations.Add(relation);
            }
        }

        #endregion Preload
    }
}
