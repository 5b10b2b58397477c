/*
 * Supplies the report engine with tables, relations and variables for one database object, built
 * from the identifiers the report design uses. Construction raises a blocking plugin event that
 * refills the shared EnabledGUIDFields list, and the constructor variants add a filter or a
 * ready-made root table. The Tables and GetTable properties, SetUsedIdentifiers and the root-table
 * constructor all funnel into Init. Init turns the used identifiers into a server field list and
 * child-object paths, opens a filtered and ordered server table, builds the PrintTable from it,
 * and copies single-row values and dashboard variables into the ListLabel variables. A static flag
 * blocks concurrent Init runs across every instance, and a per-instance flag makes later Init
 * calls no-ops after one full load.
 */
namespace Velrinex.DataBinding;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using evrilix.Reporting;
using evrilix.Reporting.DataProviders;
using Database;
using Client.Common.DataLayer.ServerClasses;
using Client.Common.ServerConnector;
using Client.Windows.Basics;
using Client.Windows.Basics.Printing;
using Client.Windows.Helpers;

public sealed class DataTableProvider : IDataProvider, ICanHandleUsedIdentifiers
{
    /// <summary>
    /// Holds the same seven names as IgnoredCols, which repeats them in lower case.
    /// </summary>
    public static readonly string[] EnabledClientFields = new string[]
    {
        "FlowSorting",
        "PerformValue",
        "PerformValueIsStrong",
        "PerformValueIsIllusioned",
        "User",
        "UserColor",
        "UserColor_calculated"
    };
    /// <summary>
    /// Static and shared by every instance; each constructor replaces it with a new list filled by
    /// the plugin event, so it reflects the most recently constructed provider.
    /// </summary>
    public static List<string> EnabledGUIDFields = null;

    public static readonly string[] IgnoredCols = new string[]
    {
        "flowsorting",
        "performvalue",
        "performvalueisstrong",
        "performvalueisillusioned",
        "user",
        "usercolor",
        "usercolor_calculated"
    };

    public static readonly string[] IgnoredColsinLinks = new string[] {"UniqueID","CreateDate","CreateUser.FirstName","CreateUser.FullName","CreateUser.OID","CreateUser.UniqueID","CreateUser.Username","ModifyDate","ModifyUser.FirstName","ModifyUser.FullName","ModifyUser.OID","ModifyUser.UniqueID","ModifyUser.Username", "User.UniqueID", "User.OID", "Query", "FlowSorting", "FlowSorting.Value", "User","User.Query", "User.FullName", "User.Username"};

    private readonly IServerConnector connector;
    private readonly IServerConnectorDataTable rootTable;
    private readonly cFilter filter;
    private readonly ListLabel ll;
    private readonly VelrinexListLabelStoredDesign storedDesign;
    private readonly cOrderBy orderBy;

    /// <summary>
    /// Static guard shared across instances; the constructor clears it, so building any provider
    /// also lifts the guard for a run still in progress elsewhere.
    /// </summary>
    private static bool sendEvent;
    private IEnumerable<string> selectedFields;

    private IEnumerable<Tuple<string, string>> selectedDashboardVariables;
    private IEnumerable<string> selectedChildObjects;
    /// <summary>
    /// Set after a full Init so later calls return at once; only SetUsedIdentifiers clears it.
    /// </summary>
    private bool customOutput;

    /// <summary>
    /// When true, Init builds its own server table from usedIdentifiers; it starts as the negation
    /// of forDesign and becomes true once used fields are known.
    /// </summary>
    private bool makeNewTable;
    internal List<PrintTableRelation> relations;
    public List<PrintTable> _tables;
    /// <summary>
    /// Set by Init whenever a root table was supplied.
    /// </summary>
    public bool ForBi;

    public bool ForDesign;
    /// <summary>
    /// When true, Init copies no row values into the ListLabel variables.
    /// </summary>
    public bool ForLable;

    /// <summary>
    /// The filter constructor gives it the main filter and object name; Init passes the opened
    /// table through its DoServerJob.
    /// </summary>
    internal PrintServerHelper printServerHelper = new PrintServerHelper();
    private PrintTable table;
    internal string TableName;
    /// <summary>
    /// Starts empty so the first SetUsedIdentifiers call always counts as a change.
    /// </summary>
    private List<string> usedIdentifiers = new List<string>();

    public DataTableProvider(string tableName, IServerConnector connector, ListLabel ll, VelrinexListLabelStoredDesign storedDesign, bool forDesign, cOrderBy orderBy, IEnumerable<Tuple<string, string>> selectedDashboardVariables)
    {
        this.selectedDashboardVariables = selectedDashboardVariables;
        this.connector = connector;
        // Runs after connector is assigned because the plugin event is sent through it, and it
        // blocks until the event completes.
        this.getExternClassFilters(tableName);
        this.storedDesign = storedDesign;
        this.TableName = tableName;
        this.ll = ll;
        DataTableProvider.sendEvent = false;
        this.ForDesign = forDesign;
        this.makeNewTable = !forDesign;
        this.orderBy = orderBy;

        // A stored design that already lists its used fields forces a server table even in design
        // mode.
        if (this.storedDesign?.UsedFields != null)
        {
            this.usedIdentifiers = this.storedDesign.UsedFields;
            this.makeNewTable = true;
        }
    }

    public DataTableProvider(string tableName, IServerConnector connector, ListLabel ll, cFilter filter, VelrinexListLabelStoredDesign storedDesign, bool forDesign, cOrderBy orderBy, IEnumerable<Tuple<string, string>> selectedDashboardVariables) : this(tableName, connector, ll, storedDesign, forDesign, orderBy, selectedDashboardVariables)
    {
        // The helper keeps its own copy of the filter and object name for its server job.
        this.printServerHelper.MainDocumentFilter = filter;
        this.printServerHelper.MainDocumentObjectName = tableName;
        this.filter = filter;
    }

    public DataTableProvider(string tableName, IServerConnector connector, ListLabel ll, IServerConnectorDataTable rootTable, VelrinexListLabelStoredDesign storedDesign, bool forDesign, cOrderBy orderBy, IEnumerable<Tuple<string, string>> selectedDashboardVariables) : this(tableName, connector, ll, storedDesign, forDesign, orderBy, selectedDashboardVariables)
    {
        this.rootTable = rootTable;
        if (this.storedDesign?.UsedFields != null)
        {
            // Loads at once only when the design already lists its fields; rootTable is assigned
            // first, so Init takes the root-table path and skips the server query.
            this.Init().ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }

    public static DataTableProvider CreateDataTableProvider(string tableName, IServerConnector connector, ListLabel listLabel, cFilter filter, VelrinexListLabelStoredDesign storedDesign, bool forDesign, cOrderBy orderBy, IEnumerable<Tuple<string, string>> selectedDashboardVariables,  IEnumerable<string> selectedFields = null, IEnumerable<string> selectedChildObjects = null)
    {
        // The initializer sets these after the constructor returns, which works because this
        // constructor chain never runs Init, so the values are present before the first load.
        return new DataTableProvider(tableName, connector, listLabel, filter, storedDesign, forDesign, orderBy, selectedDashboardVariables)
        {
            selectedChildObjects = selectedChildObjects,
            selectedFields = selectedFields
        };
    }

    #region getting all fields from extern class objects for data from

    private void getExternClassFilters(string tableA)
    {
        EnabledGUIDFields = new List<string>();

        var evnt = new EventListLabelGetEnabledGUIDFields(tableA, EnabledGUIDFields);
        this.connector.DoPluginEvent(this, evnt, "LisLabelEvntMethod").ConfigureAwait(false).GetAwaiter().GetResult();
    }

    #endregion
    /// <inheritdoc/>
    public void SetUsedIdentifiers(ReadOnlyCollection<string> identifiers)
    {
        // Reloads when nothing was recorded yet or the list differs in count or names.
        if (this.usedIdentifiers.Count == 0 || this.usedIdentifiers.Count != identifiers.ToList().Count || this.usedIdentifiers.Except(identifiers).Any())
        {
            // A copy is stored, so later additions by Init do not touch the caller's collection.
            this.usedIdentifiers = identifiers.ToList();
            if (this.storedDesign != null)
            {
                // Written back so the saved design records the fields it now needs.
                this.storedDesign.UsedFields = this.usedIdentifiers;
            }

            // Clearing customOutput lifts the finished-load block so the following Init rebuilds
            // the tables.
            this.makeNewTable = true;
            this.customOutput = false;

            this.Init().ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }

    /// <inheritdoc/>
    public ITableRelation GetRelation(string relationName) => this.relations.FirstOrDefault(t => t.RelationName == relationName);
    
    /// <summary>
    /// Reloads when the name is not yet known; if Init still yields no table of that name, First
    /// throws InvalidOperationException.
    /// </summary>
    public ITable GetTable(string tableName)
    {
        if (this._tables == null || this._tables.Count == 0 || this._tables.Any(t => t.TableName == tableName) == false)
        {
            this.Init().ConfigureAwait(false).GetAwaiter().GetResult();
        }

        return this._tables?.First(t => t.TableName == tableName);
    }

    /// <summary>
    /// Unlike Tables this does not run Init, so it shows whatever relations the last load left.
    /// </summary>
    public ReadOnlyCollection<ITableRelation> Relations => this.relations.ToList<ITableRelation>().AsReadOnly();

    public bool SupportsAnyBaseTable => false;

    /// <inheritdoc/>
    public ReadOnlyCollection<ITable> Tables
    {
        get
        {
            if (this._tables == null || this._tables.Count == 0)
            {
                this.Init().ConfigureAwait(false).GetAwaiter().GetResult();
            }

            return this._tables?.ToList<ITable>().AsReadOnly();
        }
    }

    /// <summary>
    /// Initialises the data.
    /// </summary>
    public async Task Init()
    {
        var tableA = this;

        // customOutput is set only at the end of a full load, so once loaded this provider ignores
        // further Init calls until SetUsedIdentifiers resets it.
        if (tableA.customOutput)
        {
            return;
        }

        // The flag is static, so while any provider's Init is running every other instance's Init
        // returns at once without touching its tables; it is cleared at the end of a run that
        // completes or when a run throws.
        if (DataTableProvider.sendEvent)
        {
            return;
        }

        DataTableProvider.sendEvent = true;
        try
        {
        // The results of any earlier load are discarded before the rebuild; the provider itself is
        // passed to GetPrinttable further down.
        tableA.table = null;
        tableA._tables = new List<PrintTable>();
        tableA.relations = new List<PrintTableRelation>();

        IServerConnectorDataTable dataTable = null;
        var childObjects = new List<string>();

        if (tableA.makeNewTable)
        {
            if (tableA.rootTable == null)
            {
                // The object's own field names decide which path segments below count as real
                // fields.
                var fields = (await tableA.connector.GetObjectFields(tableA.TableName, false)).Values.ToList();
                var fieldNames = new cFieldNames();

                // fields without object path
                fieldNames.AddRange(tableA.usedIdentifiers.Where(uf => !uf.Contains(".")));

                // A dotted path is kept whole when its first segment is a child database object of
                // the table; paths starting with the table's own name are handled by the next
                // loops.
                foreach (var uf in tableA.usedIdentifiers.Where(uf => uf.Contains('.')))
                {
                    var objectName = uf.Substring(0, uf.IndexOf('.'));
                    if (objectName == tableA.TableName)
                    {
                        continue;
                    }

                    var childDatabaseObjects = await tableA.connector.GetObjectChildDatabaseObjects(tableA.TableName);
                    if (childDatabaseObjects == null || !childDatabaseObjects.ContainsKey(objectName))
                    {
                        continue;
                    }

                    if (!fieldNames.Contains(uf))
                    {
                        fieldNames.Add(uf);
                    }
                }

                // Contains matches the table name anywhere, so the second segment of any such path
                // is taken, but it is added only if the table has that field.
                foreach (var fieldName in tableA.usedIdentifiers.Where(uf => uf.Contains(tableA.TableName) && uf.Contains('.'))
                    .Select(uf => uf.Split('.')[1])
                    .Where(fieldName => fields.Any(t => t.Name == fieldName))
                    .Where(fieldName => !fieldNames.Contains(fieldName)))
                {
                    fieldNames.Add(fieldName);
                }

                // For a path such as "Owner.Name" whose first segment is itself a field of the
                // table, that field is also loaded.
                foreach (var fieldName in tableA.usedIdentifiers.Where(uf => uf.Contains('.'))
                    .Select(uf => uf.Split('.')[0])
                    .Where(fieldName => fields.Any(t => t.Name == fieldName))
                    .Where(fieldName => !fieldNames.Contains(fieldName)))
                {
                    fieldNames.Add(fieldName);
                }

                // The table-name prefix is stripped without checking the field list, e.g.
                // "Order.Contact.Name" on table "Order" adds "Contact.Name".
                foreach (var fieldName in tableA.usedIdentifiers.Where(uf => uf.StartsWith(tableA.TableName + ".") && !fieldNames.Contains(uf.Substring(tableA.TableName.Length + 1))))
                {
                    fieldNames.Add(fieldName.Substring(tableA.TableName.Length + 1));
                }

                // ToList fixes the names first, so the loop does not enumerate the collection it
                // adds to.
                foreach (var fieldName in fieldNames.Where(uf => uf.Contains(".")).ToList())
                {
                    var realFieldName = fieldName.Substring(0, fieldName.IndexOf(".", StringComparison.Ordinal));
                    if (fieldNames.Contains(realFieldName) == false)
                    {
                        fieldNames.Add(realFieldName);
                    }
                }

                // child objects are loaded separately
                foreach (var fieldName in fieldNames.Where(uf => uf.Contains(".")).ToList())
                {
                    var childDatabaseObjects = await tableA.connector.GetObjectChildDatabaseObjects(tableA.TableName);
                    if (childDatabaseObjects == null)
                    {
                        continue;
                    }

                    foreach (var childDatabaseObject in childDatabaseObjects)
                    {
                        if (fieldName.StartsWith(childDatabaseObject.Key + ".") && fieldNames.Remove(fieldName))
                        {
                            childObjects.Add(fieldName);
                        }

                        if (fieldNames.Remove(childDatabaseObject.Key))
                        {
                            childObjects.Add(childDatabaseObject.Key);
                        }
                    }
                }

                // OID is always requested, whatever the design uses.
                if (fieldNames.Contains("OID") == false)
                {
                    fieldNames.Add("OID");
                }

                // Sort fields must be in the query even when the design does not show them.
                if (tableA.orderBy != null)
                {
                    foreach (var orderByField in tableA.orderBy.OrderByFields.Where(field => !fieldNames.Contains(field.FieldName)))
                    {
                        fieldNames.Add(orderByField.FieldName);
                    }
                }

                // Each remaining name is checked against the server one at a time, and names the
                // object lacks are dropped, duplicates included.
                foreach (var fieldName in fieldNames.Where(fieldName => !TaskExtension.ResultOnUi<bool>(tableA.connector.ExistsFieldInDatabaseObject(tableA.TableName, fieldName))).ToList())
                {
                    fieldNames.RemoveAll(ucf => ucf == fieldName);
                }

                dataTable = new ServerConnectorDataTable(tableA.connector, tableA.TableName, fieldNames);

                if (tableA.orderBy != null)
                {
                    await dataTable.Open(tableA.filter, tableA.orderBy, null);
                }
                else
                {
                    await dataTable.Open(tableA.filter, null);
                }

                // The table returned by the helper's server job replaces the one just opened.
                dataTable = await tableA.printServerHelper.DoServerJob(tableA.connector, dataTable, fieldNames, tableA.filter);
            }
        }
        else if (tableA.ForDesign == false)
        {
            await PrintTable.GetPrinttable(tableA.connector, tableA.TableName, tableA.TableName, tableA, 99, dataTable, tableA.usedIdentifiers, null, null, null, false);
            return;
        }

        // Also reached in design mode without known fields, in which case dataTable stays null
        // here.
        if (tableA.rootTable != null)
        {
            dataTable = tableA.rootTable;
            // Every column of the supplied table becomes a used identifier, so the PrintTable
            // below exposes all of them.
            foreach (var field in dataTable.Fields.Where(field => !tableA.usedIdentifiers.Contains(field.Key)))
            {
                tableA.usedIdentifiers.Add(field.Key);
            }

            tableA.ForBi = true;
        }

        // Child objects found above are used only when the caller selected none.
        if (tableA.selectedChildObjects == null && childObjects.Any())
        {
            tableA.selectedChildObjects = childObjects;
        }

        tableA.table = await PrintTable.GetPrinttable(tableA.connector, tableA.TableName, tableA.TableName, tableA, 1, dataTable, tableA.usedIdentifiers, tableA.selectedFields, tableA.selectedChildObjects, null, true);

        if (tableA.ForDesign)
        {
            // In design mode, sample values are copied only for caller-selected fields, only under
            // a single-comparison filter, and only when a first row exists.
            if (tableA.selectedFields != null && tableA.filter != null && tableA.filter.Comparisons.Count == 1 && tableA.ForLable == false && tableA.table.PrintRows.Any())
            {
                foreach (var column in tableA.table.PrintRows[0]._Columns.Where(column => tableA.selectedFields.Contains(column.ColumnName)))
                {
                    tableA.ll.Variables.Add(column.ColumnName, column.Content);
                }
            }
        }
        else if (tableA.table.PrintRows.Count == 1 && tableA.ForLable == false)
        {
            foreach (var column in tableA.table.PrintRows[0]._Columns)
            {
                tableA.ll.Variables.Add(column.ColumnName, column.Content);
            }
        }

        // Dashboard variables are added as name and value pairs on every full load.
        if (tableA.selectedDashboardVariables != null)
        {
            foreach (var variable in tableA.selectedDashboardVariables)
            {
                tableA.ll.Variables.Add(variable.Item1, variable.Item2);
            }
        }

        // Reached only after a full load; an exception earlier clears the static flag in the
        // catch below.
        DataTableProvider.sendEvent = false;
        // Marks the load as finished so later Tables or GetTable calls do not rebuild.
        tableA.customOutput = true;
        }
        catch
        {
            DataTableProvider.sendEvent = false;
            throw;
        }
    }

    /// <summary>
    /// Does nothing without a WPF application; otherwise it synchronously queues an empty delegate
    /// at Background priority, so pending dispatcher work of higher priority runs before it
    /// returns.
    /// </summary>
    public static void DoEvents()
    {
        if (System.Windows.Application.Current != null)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }
    }
}
