/*
 * Builds PrintRow objects, each holding a flat list of PrintColumn entries for a table's fields
 * and, recursively, for the fields of linked records reached through them. One factory binds
 * columns to a live data row using the data table's field list. The other builds unbound columns
 * from field definitions fetched through the connector, narrowed by the selected field paths. Both
 * feed the recursive Printfields, which fetches linked fields, filters them, and hands off to
 * BuildTempColumns when a source row exists or AddNestedColumns when it does not; those append to
 * one shared list and recurse back. Recursion stops once the dotted path plus the starting level
 * exceeds GetMaxDepth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Common.Logging;
using evrilix.Reporting.DataProviders;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Logging;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.Utils;

namespace Velrinex.DataBinding
{
    public partial class PrintRow : ITableRow
    {
        /// <summary>
        /// Kept from the factory; null for rows built by the schema-only overload.
        /// </summary>
        private readonly IDataRow _sourceRow;
        private readonly string _tablename;
        /// <summary>
        /// Source of the PrintTable instances handed out by GetChildTable.
        /// </summary>
        private DataTableProvider _provider;
        /// <summary>
        /// Public and mutable; Columns and GetColByName read whatever this list holds at call time,
        /// in the depth-first order the builders appended it.
        /// </summary>
        public List<PrintColumn> _Columns;

        /// <summary>
        /// Data-bound factory: columns come from dataTable.Fields with values read from dr, and
        /// linked records are expanded with usedFields capping the depth; null or empty usedFields
        /// gives the default depth of 4.
        /// </summary>
        public static async Task<PrintRow> GetPrintRow(IDataRow dr, IServerConnectorDataTable dataTable, string tableName, DataTableProvider provider, IServerConnector connector, List<string> usedFields, List<string> selectedFields)
        {
            List<PrintColumn> columns = await Printfields(dr, dataTable, tableName, provider, connector, usedFields, selectedFields);
            return new PrintRow(dr, tableName, provider, columns);
        }

        /// <summary>
        /// Schema-only factory: no row is bound, so nested expansion goes through AddNestedColumns,
        /// and depth is capped at the default of 4 because no usedFields are passed.
        /// </summary>
        public static async Task<PrintRow> GetPrintRow(IServerConnector connector, string tableName, DataTableProvider provider, IEnumerable<string> selectedFields = null)
        {
            // For "Orders.Customer" the parent path is "Customer", and the field definitions are
            // fetched for the last segment, also "Customer".
            string parentPath = GetSubPath(tableName);
            string[] tableParts = tableName.Split('.');
            var tableFields = await ConnectorFieldFetcher.yFdJ8mObn(connector, tableParts.Last(), false, ConnectorFieldFetcher.Py0VzK8iD5);
            List<cField> fields = tableFields.Values.ToList();
            if (selectedFields != null)
            {
                // Keeps a field if any selected path matches it by one of the rules in
                // MatchesFieldPath; with selectedFields null every fetched field stays.
                fields = fields.Where(f => selectedFields.Any(sf => MatchesFieldPath(sf, f, parentPath))).ToList();
            }
            List<PrintColumn> columns = fields.ConvertAll(x => new PrintColumn(x, provider));
            if (selectedFields != null)
            {
                // Linked records are expanded only when a selection was given, and only for fields
                // passing IsIncludedField.
                foreach (cField field in fields.Where(c => IsIncludedField(c, tableName)).ToList())
                {
                    string wholeNamespace;
                    // The check on parentPath decides whether the full path is the bare field name
                    // or the name prefixed with the parent path, e.g. "Customer.Address".
                    if (InstanceHolder102.yFdJ8mObn(parentPath, InstanceHolder102.SharedInstance205))
                    {
                        wholeNamespace = field.Name;
                    }
                    else
                    {
                        wholeNamespace = $"{parentPath}.{field.Name}";
                    }
                    // Level is the number of dots in tableName, so "Orders" starts at 0 and
                    // "Orders.Customer" at 1; the null source sends the call to AddNestedColumns.
                    await Printfields(null, columns, field, tableName.Split('.').Length - 1, field.Name, connector, null, provider, selectedFields, wholeNamespace);
                }
            }
            return new PrintRow(null, tableName, provider, columns);
        }

        /// <summary>
        /// Private, so rows can only be made through the async factories, which compute the column
        /// list first.
        /// </summary>
        private PrintRow(IDataRow sourceRow, string tablename, DataTableProvider provider, List<PrintColumn> cols)
        {
            _sourceRow = sourceRow;
            _tablename = tablename;
            _provider = provider;
            _Columns = cols;
        }

        /// <summary>
        /// Builds one column per entry in dataTable.Fields and, after each one, recurses into its
        /// linked record before moving to the next field, so nested columns follow their parent
        /// column.
        /// </summary>
        private static async Task<List<PrintColumn>> Printfields(IDataRow sourceRow, IServerConnectorDataTable dataTable, string tableName, DataTableProvider provider, IServerConnector connector, List<string> usedFields, List<string> selectedFields)
        {
            var ns = GetSubPath(tableName);
            List<PrintColumn> columns = new List<PrintColumn>();
            foreach (KeyValuePair<string, cField> pair in dataTable.Fields)
            {                
                // A fresh cField is filled for this column; most values are copied from the
                // table's field, and one is read from sourceRow under the field's name.
                cField f = new cField(pair.Value.Name);
                f.Type = pair.Value.Type;
                ServiceHolder30.yFdJ8mObn(f, DateValueConverter.yFdJ8mObn(pair.Value, DateValueConverter.XJs30n3IfM), ServiceHolder30.Instance11);
                ServiceHolder30.yFdJ8mObn(f, DateValueConverter.yFdJ8mObn(pair.Value, DateValueConverter.KDH3wUIHIM), ServiceHolder30.Instance12);
                ServiceHolder01.yFdJ8mObn(f, InstanceHolder001.yFdJ8mObn(pair.Value, InstanceHolder001.SharedInstance006), ServiceHolder01.Instance19);
                ServiceHolder30.yFdJ8mObn(f, InstanceHolder070.yFdJ8mObn(sourceRow, f.Name, InstanceHolder070.SharedInstance164), ServiceHolder30.Instance01);
                ServiceHolder01.yFdJ8mObn(f, ActiveClientAccessor.yFdJ8mObn(pair.Value, ActiveClientAccessor.e5q3iuUely), ServiceHolder01.Instance20);
                PrintColumn pcol = new PrintColumn(f, provider);
                columns.Add(pcol);
                RowBinder.yFdJ8mObn(pcol, sourceRow, RowBinder.YTPvfHZOLR);
                // When the check on this property succeeds, the column is kept but its linked
                // record is not expanded.
                if (InstanceHolder102.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(pair.Value, ActiveClientAccessor.e5q3iuUely), InstanceHolder102.SharedInstance205))
                {
                    continue;
                }
                string wholeNamespace;
                if (InstanceHolder102.yFdJ8mObn(ns, InstanceHolder102.SharedInstance205))
                {
                    wholeNamespace = pair.Value.Name;
                }
                else
                {
                    wholeNamespace = $"{ns}.{pair.Value.Name}";
                }
                // columns is the same list, so nested columns are appended straight after this
                // field's column.
                await Printfields(sourceRow, columns, f, tableName.Split('.').Length - 1, pair.Value.Name, connector, usedFields, provider, selectedFields, wholeNamespace);
            }

            return columns;
        }

        /// <summary>
        /// Drops the first dot segment: for "Orders.Customer.Address" the first part has length 6,
        /// so Substring(7, 23 - 6 - 1 = 16) gives "Customer.Address"; a name with no dot gives an
        /// empty string.
        /// </summary>
        private static string GetSubPath(string tableName)
        {
            string result = string.Empty;
            string[] parts = tableName.Split('.');
            if (parts.Length > 1)
            {
                result = tableName.Substring(parts.First().Length + 1, tableName.Length - parts.First().Length - 1);
            }
            return result;
        }

        private static async Task Printfields(IDataRow source, List<PrintColumn> columns, cField current, int level, string nameSpace, IServerConnector connector, List<string> usedFields, DataTableProvider myProvider, IEnumerable<string> selectedFields = null, string wholeNamepsace = null)
        {
            // The segments in nameSpace plus the starting level must not exceed GetMaxDepth; e.g.
            // "Customer.Address" at level 1 counts 3 and passes the default 4, while
            // "Customer.Address.City.Zip" at level 1 counts 5 and stops.
            if (nameSpace.Split('.').Length + level > GetMaxDepth(usedFields, nameSpace))
            {
                return;
            }
            // Fetches the field definitions of the linked record, chosen by a property of current.
            var providerHelper = await ConnectorFieldFetcher.yFdJ8mObn(connector, ActiveClientAccessor.yFdJ8mObn(current, ActiveClientAccessor.e5q3iuUely), false, ConnectorFieldFetcher.Py0VzK8iD5);
            List<cField> fields = providerHelper.Values.ToList();
            // Names in IgnoredCols, and fields whose property matches a fixed resource string, are
            // dropped before any column is made.
            fields.RemoveAll(f => DataTableProvider.IgnoredCols.Contains(f.Name));
            fields.RemoveAll(f => StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(f, ActiveClientAccessor.e5q3iuUely), ResourceLookup.yFdJ8mObn(9360, ResourceLookup.Key2), StringComparer.pyn4R8oKsk));
            if (selectedFields != null)
            {                
                // With a selection, a linked field survives only if some selected path matches
                // wholeNamespace plus its name under the helper comparison.
                fields.RemoveAll(f => !selectedFields.Any(sf => StringComparisonHelper.yFdJ8mObn(sf, $"{wholeNamepsace}.{f.Name}", StringComparisonHelper.PElvd8CWSE)));
            }
            // A source row leads to bound columns through BuildTempColumns; otherwise unbound
            // columns are made through AddNestedColumns.
            if (source != null)
            {
                await BuildTempColumns(source, columns, current, level, nameSpace, connector, usedFields, myProvider, fields, selectedFields?.ToList(), wholeNamepsace);
            }
            else
            {
                await AddNestedColumns(columns, current, level, nameSpace, connector, myProvider, fields, selectedFields, wholeNamepsace);
            }
        }

        private static async Task AddNestedColumns(List<PrintColumn> columns, cField current, int level, string nameSpace, IServerConnector connector, DataTableProvider provider, List<cField> temp, IEnumerable<string> selectedFields = null, string wholeNamespace = null)
        {
            // GUID fields are kept only when listed in EnabledGUIDFields; each new column is then
            // renamed to nameSpace plus its own name, e.g. "Customer.Name".
            List<PrintColumn> nestedColumns = temp.Where(IsGuidEnabledField).ToList().ConvertAll(x => new PrintColumn(x, provider));
            nestedColumns.ForEach(c => ServiceHolder01.yFdJ8mObn(c, $"{nameSpace}.{InstanceHolder001.yFdJ8mObn(c, InstanceHolder001.SharedInstance004)}", ServiceHolder01.Instance04));
            columns.AddRange(nestedColumns);
            // Deeper links are followed only when current passes this comparison with a fixed
            // resource string; otherwise only this level's columns are added.
            if (!StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(current, ActiveClientAccessor.e5q3iuUely), ResourceLookup.yFdJ8mObn(9406, ResourceLookup.Key2), StringComparer.NMh4yoX1kT))
            {
                return;
            }
            foreach (cField field in temp.Where(f => IsNestedField(f, level)))
            {
                // level is passed on unchanged; depth grows through the extra segment added to
                // nameSpace, which the check in Printfields counts.
                await Printfields(null, columns, field, level, $"{nameSpace}.{field.Name}", connector, null, provider, selectedFields, $"{wholeNamespace}.{field.Name}");
            }
        }

        /// <summary>
        /// The columns of live print data: like AddNestedColumns, but each column is bound to the
        /// source row under the relative path, and the links are followed with the same row.
        /// </summary>
        private static async Task BuildTempColumns(IDataRow source, List<PrintColumn> columns, cField current, int level, string nameSpace, IServerConnector connector, List<string> usedFields, DataTableProvider provider, List<cField> temp, List<string> selectedFields = null, string wholeNamespace = null)
        {
            List<PrintColumn> nestedColumns = temp.Where(IsGuidEnabledField).ToList().ConvertAll(x => new PrintColumn(x, provider));
            // SetCol binds and renames only the columns that pass its check against the source
            // row; the others stay unbound under their plain names.
            nestedColumns.ForEach(c => SetCol(c, nameSpace, source));
            columns.AddRange(nestedColumns);
            if (!StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(current, ActiveClientAccessor.e5q3iuUely), ResourceLookup.yFdJ8mObn(9406, ResourceLookup.Key2), StringComparer.NMh4yoX1kT))
            {
                return;
            }
            foreach (cField field in temp.Where(f => IsNestedField(f, level)))
            {
                // Unlike AddNestedColumns, usedFields is carried down, so GetMaxDepth keeps using
                // the caller's field list.
                await Printfields(source, columns, field, level, $"{nameSpace}.{field.Name}", connector, usedFields, provider, selectedFields, $"{wholeNamespace}.{field.Name}");
            }
        }

        /// <summary>
        /// With usedFields, the limit is the largest segment count among entries matching
        /// nameSpace; the extra 0 from Concat keeps Max from throwing when nothing matches and
        /// yields 0, which ends the recursion at once. E.g. a matching "Customer.Address.City"
        /// gives 3.
        /// </summary>
        private static int GetMaxDepth(List<string> usedFields, string nameSpace)
        {
            if (usedFields == null || usedFields.Count == 0)
            {
                return 4;
            }
            return usedFields.Where(u => StringComparisonHelper.yFdJ8mObn(u, nameSpace, StringComparisonHelper.HGqJ8dJZxT))
                .Select(u => u.Split('.').Length)
                .Concat(new int[1])
                .Max();
        }

        /// <summary>
        /// Non-GUID fields always pass; GUID fields pass only by name in EnabledGUIDFields.
        /// </summary>
        private static bool IsGuidEnabledField(cField field)
        {
            if (field.Type != eFieldType.GUID)
            {
                return true;
            }
            return DataTableProvider.EnabledGUIDFields.Contains(field.Name);
        }

        /// <summary>
        /// A field is followed only if its property passes the comparison with an empty string;
        /// names in IgnoredColsinLinks are then followed only at level 0, a table name with no dot.
        /// </summary>
        private static bool IsNestedField(cField field, int level)
        {
            if (!StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(field, ActiveClientAccessor.e5q3iuUely), string.Empty, StringComparer.NMh4yoX1kT))
            {
                return false;
            }
            if (!DataTableProvider.IgnoredColsinLinks.Contains(field.Name))
            {
                return true;
            }
            return level == 0;
        }

        /// <summary>
        /// Tried in order: a selection passing the '.' check whose first segment names the field,
        /// when the field's property fails its check; an exact match on the field path; the helper
        /// comparison against the parentPath-prefixed name; or the field's name matching a fixed
        /// resource string, which keeps that field whatever is selected.
        /// </summary>
        private static bool MatchesFieldPath(string selected, cField field, string parentPath)
        {
            if (InstanceHolder096.yFdJ8mObn(selected, '.', InstanceHolder096.SharedInstance199)
                && !InstanceHolder102.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(field, ActiveClientAccessor.e5q3iuUely), InstanceHolder102.SharedInstance205)
                && StringComparer.yFdJ8mObn(selected.Split('.').First(), field.Name, StringComparer.pyn4R8oKsk))
            {
                return true;
            }
            // The prefix is skipped by the same parentPath check used in the factory, but the
            // following test always adds it.
            string fieldPath = InstanceHolder102.yFdJ8mObn(parentPath, InstanceHolder102.SharedInstance205) ? field.Name : $"{parentPath}.{field.Name}";
            if (StringComparer.yFdJ8mObn(selected, fieldPath, StringComparer.pyn4R8oKsk))
            {
                return true;
            }
            if (StringComparisonHelper.yFdJ8mObn(selected, $"{parentPath}.{field.Name}", StringComparisonHelper.PElvd8CWSE))
            {
                return true;
            }
            return StringComparer.yFdJ8mObn(field.Name, ResourceLookup.yFdJ8mObn(762, ResourceLookup.Key2), StringComparer.pyn4R8oKsk);
        }

        /// <summary>
        /// Fields failing either of the first two comparisons are excluded, and nested tables are
        /// excluded unless the name matches one resource string. The remaining fields pass when a
        /// property or the name matches further resource strings, and otherwise only for the root
        /// table.
        /// </summary>
        private static bool IsIncludedField(cField field, string fullTableName)
        {
            if (!StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(field, ActiveClientAccessor.e5q3iuUely), string.Empty, StringComparer.NMh4yoX1kT)
                || !StringComparer.yFdJ8mObn(field.Name, ResourceLookup.yFdJ8mObn(728, ResourceLookup.Key2), StringComparer.NMh4yoX1kT))
            {
                return false;
            }
            // The table counts as root when this call returns -1 for the dot.
            bool isRootTable = StringComparer2.yFdJ8mObn(fullTableName, ".", StringComparison.Ordinal, StringComparer2.PQs7om6GIc) == -1;
            if (!StringComparer.yFdJ8mObn(field.Name, ResourceLookup.yFdJ8mObn(774, ResourceLookup.Key2), StringComparer.NMh4yoX1kT) && !isRootTable)
            {
                return false;
            }
            if (StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(field, ActiveClientAccessor.e5q3iuUely), ResourceLookup.yFdJ8mObn(9360, ResourceLookup.Key2), StringComparer.NMh4yoX1kT)
                || StringComparer.yFdJ8mObn(field.Name, ResourceLookup.yFdJ8mObn(9386, ResourceLookup.Key2), StringComparer.pyn4R8oKsk))
            {
                return true;
            }
            return isRootTable;
        }

        /// <summary>
        /// Each read copies _Columns into a new read-only list, so a collection already handed out
        /// does not change when the list is later modified.
        /// </summary>
        public ReadOnlyCollection<ITableColumn> Columns { get {
                return _Columns.ToList<ITableColumn>().AsReadOnly();
            }
        }

        public ITable GetChildTable(ITableRelation relation)
        {
            // Takes the provider's first table whose value matches the relation; a match that is
            // not a PrintTable throws at the cast.
            PrintTable result = (PrintTable)InstanceHolder097.yFdJ8mObn(_provider, InstanceHolder097.SharedInstance200).FirstOrDefault(t => StringComparer.yFdJ8mObn(ActiveClientAccessor.yFdJ8mObn(t, ActiveClientAccessor.V4x3AtPHAy), InstanceHolder001.yFdJ8mObn(relation, InstanceHolder001.SharedInstance016), StringComparer.pyn4R8oKsk));
            if (result == null)
            {
                return null;
            }
            // The found table is passed to two calls with values from the relation and from this
            // row before it is returned.
            ServiceHolder01.yFdJ8mObn(result, InstanceHolder001.yFdJ8mObn(relation, InstanceHolder001.SharedInstance011), ServiceHolder01.Instance03);
            ServiceHolder30.yFdJ8mObn(result, DateValueConverter.yFdJ8mObn(RowTableRelator.yFdJ8mObn(this, InstanceHolder001.yFdJ8mObn(relation, InstanceHolder001.SharedInstance012), RowTableRelator.HruvogEA7P), DateValueConverter.gc0vY9my1u), ServiceHolder30.Instance02);
            return result;
        }

        public ITableRow GetParentRow(ITableRelation relation)
        {
            // Always throws; SupportsGetParentRow reports false so callers can avoid this call.
            throw new NotSupportedException();
        }

        public bool SupportsGetParentRow => false;

        public string TableName { get { return _tablename; } }

        public static void SetCol(PrintColumn col, String namespase, IDataRow source)
        {
            // Only when the row passes this comparison with the column's name is the column bound
            // to source and its name prefixed with namespase; otherwise the column is left as it
            // was.
            if (StringComparisonHelper.yFdJ8mObn(StringEqualityReader.yFdJ8mObn(CollectionAccess.yFdJ8mObn(source, CollectionAccess.VLk4MG7x4c), StringEqualityReader.nk644uCJra), InstanceHolder001.yFdJ8mObn(col, InstanceHolder001.SharedInstance004), StringComparisonHelper.GFR4QsSB1U))
            {
                RowBinder.yFdJ8mObn(col, source, RowBinder.YTPvfHZOLR);
                ServiceHolder01.yFdJ8mObn(col, $"{namespase}.{InstanceHolder001.yFdJ8mObn(col, InstanceHolder001.SharedInstance004)}", ServiceHolder01.Instance04);
            }
        }

        public PrintColumn GetColByName(string name)
        {
            // Returns the first column whose name passes the comparison, or null when none does.
            PrintColumn col = _Columns.FirstOrDefault(co => StringComparer.yFdJ8mObn(InstanceHolder001.yFdJ8mObn(co, InstanceHolder001.SharedInstance004), name, StringComparer.pyn4R8oKsk));
            return col;
        }

        /// <summary>
        /// Same as calling the PrintColumn constructor; no binding or renaming is done.
        /// </summary>
        public static PrintColumn CFieldToCPrintColumn(cField pf, DataTableProvider provider)
        {
            return new PrintColumn(pf, provider);
        }
    }
}
