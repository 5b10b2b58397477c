/*
 * Describes one dashboard variable, serialized to JSON under short keys, together with the static
 * routines that read and write such variables as records of the dashboard type on the server.
 * Reads look in a per-connector cache first. The builder methods fill Result from that cache, and
 * set ShouldExecute only when the cache gave nothing. The query's AfterAction deserializes the
 * stored JSON and puts each variable into the same cache group, keyed by database object GUID and
 * variable name. WriteToDatabase stores this instance's JSON as a new record, or over a same-named
 * record once the user agrees. WithValue turns the definition into a value model picked by control
 * type.
 */
using Velrinex.Database;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Converters;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.Utils;
using Velrinex.Types;

namespace Velrinex.Client.Controls.Dashboard.Models.VariableModels
{
    /// <summary>
    /// ITemplateProperty wrapper, because maybe in the future template properties and variables will behave different.
    /// This file should always be created when the dashboard is going to write to da database.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class DashboardVariableModel : NotifyPropertyChanged
    {
        private static readonly ConcurrentDictionary<string, Task<IEnumerable<DashboardVariableModel>>> PredefinedVariableDictionary = new ConcurrentDictionary<string, Task<IEnumerable<DashboardVariableModel>>>();

        #region Some variables for JSON Parsing

        /// <summary>
        /// Backing field for SelectionBoxFilter; it stays null until the getter first runs.
        /// </summary>
        private cFilter _selectionBoxFilter;
        /// <summary>
        /// With OptIn serialization only members marked JsonProperty reach the stored JSON, so
        /// LocalizedCaption, Predefined and EncapsulatedName are never written or read back.
        /// </summary>
        [JsonProperty("DBG")]
        public string DatabaseObjectGuid { get; set; }
        [JsonProperty("N")]
        public string Name { get; set; }
        [JsonProperty("CDE")]
        public string Caption { get; set; }
        public string LocalizedCaption => Caption.Loc();

        [JsonProperty("FT")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<FieldTypeWrapper, eFieldType>))]
        public FieldTypeWrapper FieldType { get; set; }

        [JsonProperty("DV")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<DefaultVariableValueWrapper, DefaultVariableValue>))]
        public DefaultVariableValueWrapper DefaultValue { get; set; }

        [JsonProperty("CT")]
        [JsonConverter(typeof(EnumWrapperToJsonConverter<ControlTypeWrapper, ControlType>))]
        public ControlTypeWrapper ControlType { get; set; }

        [JsonProperty("SF")]
        public IEnumerable<SettingObjectModel> SelectedFilters { get; set; }

        [JsonProperty("SDO")]
        public DatabaseObjectModel SelectedDatabaseObject { get; set; }

        /// <summary>
        /// The getter creates an empty cFilter on first read, so callers and the serializer never
        /// see null here, and a serialized model always carries a filter under "SBF".
        /// </summary>
        [JsonProperty("SBF")]
        [JsonConverter(typeof(CFilterToJsonConverter))]
        public cFilter SelectionBoxFilter { get => _selectionBoxFilter ?? (_selectionBoxFilter = new cFilter()); set => _selectionBoxFilter = value; }

        [JsonProperty("DDF")]
        [JsonConverter(typeof(CFieldToJsonConverter))]
        public cField DefaultDisplayField { get; set; }

        [JsonProperty("UFTAP")]
        public bool UseFilterTextAsValue { get; set; }

        [JsonIgnore]
        public bool Predefined { get; set; }

        /// <summary>
        /// Through the null-conditional call, a null Name yields null instead of calling
        /// EncapsulateVariableName.
        /// </summary>
        [JsonIgnore]
        public string EncapsulatedName
        {
            get
            {
                var str = Name;

                return str?.EncapsulateVariableName();
            }
        }

        #endregion

        /// <summary>
        /// Override constructor to still be able to serialize/deserialize with JSON.
        /// </summary>
        public DashboardVariableModel()
        {
            // JSON deserialization goes through this parameterless constructor, so these values
            // act as defaults that any "DBG" or "FT" entry in the stored JSON then replaces.
            DatabaseObjectGuid = DashboardConstants.DashboardStructureDBObjectGuid;
            FieldType = new FieldTypeWrapper();
        }

        /// <summary>
        /// Constructor that copies all values of a given model and implicitly sets them again.
        /// </summary>
        /// <param name="variableModel"></param>
        public DashboardVariableModel(DashboardVariableModel variableModel)
        {
            // This constructor does not chain to the parameterless one, so DatabaseObjectGuid and
            // FieldType come only from the source model, and Predefined is left false.
            Caption = variableModel.Caption;
            ControlType = variableModel.ControlType;
            DefaultDisplayField = variableModel.DefaultDisplayField;
            DefaultValue = variableModel.DefaultValue;
            DatabaseObjectGuid = variableModel.DatabaseObjectGuid;
            Name = variableModel.Name;
            FieldType = variableModel.FieldType;
            SelectedDatabaseObject = variableModel.SelectedDatabaseObject;
            SelectedFilters = variableModel.SelectedFilters;
            // Reading the source's SelectionBoxFilter runs its lazy getter, so a source without a
            // filter gets one created, and both models then hold that same instance.
            SelectionBoxFilter = variableModel.SelectionBoxFilter;
            UseFilterTextAsValue = variableModel.UseFilterTextAsValue;
        }

        /// <summary>
        /// Gives all variable names that are known from the database.
        /// </summary>
        /// <param name="connector"></param>
        public static async Task<List<string>> GetVariableNames(IServerConnector connector, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            var objects = new List<string>();

            // Only the name field is requested, because nothing else is read from the rows.
            var serverDataTable = new ServerConnectorDataTable(connector, DashboardConstants.DashboardTypeValue, new cFieldNames()
            {
                DashboardDataSetConstants.FieldName
            });

            var filter = new cFilter();
            
            // The database object GUID restricts the query to one group of variables, and the
            // second comparison drops records flagged as deleted; the other queries in this class
            // use the same pair.
            filter.Comparisons.Add(new cFilterComparison(DashboardDataSetConstants.FieldDatabaseObject, eFieldComparison.Equal, databaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldDeleted, eFieldComparison.Equal, DashboardDataSetConstants.NotDeletedValue));

            await serverDataTable.Open(filter);

            // The list is filled inside the UIThread.Invoke callback from the name field of each
            // returned row.
            UIThread.Invoke(() => { objects.AddRange(serverDataTable.Rows.Select(r => r[DashboardDataSetConstants.FieldName].ToString())); }, false);
            
            return objects;
        }

        /// <summary>
        /// Get the specified OpenDataSetMethodWithResult that returns a variable by name from the cache.
        /// </summary>
        public static OpenDataSetMethodWithResult<DashboardVariableModel> GetVariableByNameMethod(IServerConnector connector, string variableName, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            var method = CreateVariableByNameMethod(connector, databaseObjectGuid, variableName);

            // Cache first, then built-in defaults; see GetCachedVariableByName.
            method.Result = GetCachedVariableByName(connector, variableName, databaseObjectGuid);

            // The server query is marked to run only when neither the cache nor the defaults
            // produced a variable.
            method.ShouldExecute = method.Result == null;

            return method;
        }

        /// <summary>
        /// Returns a variable by its name.
        /// Return null if no variable exists.
        /// </summary>
        /// <returns></returns>
        public static async Task<DashboardVariableModel> GetVariableByName(IServerConnector connector, string variableName, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            var method = GetVariableByNameMethod(connector, variableName, databaseObjectGuid);

            var task = connector.ExecuteAsync(method);
            await task;

            // Result holds either the cached or default value set before execution, or the value
            // written by the query's AfterAction, and is null when no record matched.
            return method.Result;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Returns the cached variable for this name within the GUID's cache group, otherwise a
        /// built-in default, otherwise null.
        /// </summary>
        private static DashboardVariableModel GetCachedVariableByName(IServerConnector connector, string variableName, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            //Check for cache
            var dictionary = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, DashboardVariableModel>(DashboardConstants.DashboardCacheValue, databaseObjectGuid);

            // A missing cache group is not an error; the lookup simply falls through to the
            // defaults.
            if (dictionary != null)
            {
                if (dictionary.ContainsKey(variableName))
                {
                    return dictionary[variableName];
                }
            }

            // The pattern matches any character outside A–Z and a–z, so a purely alphabetic name
            // such as "Region" returns null here, while a name such as "Region_1" goes on to the
            // defaults lookup.
            if (!Regex.IsMatch(variableName, "[^a-zA-Z]"))
                return null;

            var dashboardVariable = DefaultVariableValues.GetVariable(variableName);

            return dashboardVariable;
        }

        private static OpenDataSetMethodWithResult<DashboardVariableModel> CreateVariableByNameMethod(IServerConnector connector, string databaseObjectGuid, string variableName)
        {
            //Create filter to search for the dashboard variable with the given name.
            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison(DashboardDataSetConstants.FieldDatabaseObject, eFieldComparison.Equal, databaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldDeleted, eFieldComparison.Equal, DashboardDataSetConstants.NotDeletedValue));
            // The name comparison narrows the query to at most the records with exactly this name,
            // of which only the first row is used below.
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldName, eFieldComparison.Equal, variableName));

            // Only the cache value column is fetched, because the stored JSON already holds the
            // name under "N".
            var method = new OpenDataSetMethodWithResult<DashboardVariableModel>(DashboardConstants.DashboardTypeValue, connector.SessionGUID, new cFieldNames() { DashboardDataSetConstants.FieldCacheValue }, filter, null);

            method.AfterAction = td =>
            {
                // With no matching row the Result is cleared, so GetVariableByName returns null.
                if (td.Table.Rows.Count == 0)
                {
                    method.Result = null;
                    return;
                }

                UIThread.Invoke(() =>
                {
                    // The first row's JSON is deserialized on the UI thread, and the variable is
                    // then cached under the requested name so the next lookup is answered from the
                    // cache.
                    var variable = JsonConvert.DeserializeObject<DashboardVariableModel>(td.Table.Rows.ElementAt(0)[DashboardDataSetConstants.FieldCacheValue].ToString());

                    method.Result = variable;

                    ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup(DashboardConstants.DashboardCacheValue, databaseObjectGuid, variableName, variable);
                }, false);
            };

            return method;
        }

        /// <summary>
        /// Get The method that returns all variables.
        /// </summary>
        public static OpenDataSetMethodWithResult<List<DashboardVariableModel>> GetAllVariablesMethod(IServerConnector connector, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            // Same cache-then-query pattern as GetVariableByNameMethod, but without a defaults
            // fallback before the query.
            var method = CreateAllVariablesMethod(connector, databaseObjectGuid);

            method.Result = GetCachedVariables(connector, databaseObjectGuid);

            // Any existing cache group, even an empty one, counts as a hit and prevents the server
            // query; only a missing group triggers it.
            method.ShouldExecute = method.Result == null;

            return method;
        }

        /// <summary>
        /// Gets all variables.
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="databaseObjectGuid"></param>
        /// <returns></returns>
        public static async Task<IEnumerable<DashboardVariableModel>> GetAllVariables(IServerConnector connector, string databaseObjectGuid = "a0f73188-867f-40f2-86c0-6a288780b52d")
        {
            var method = GetAllVariablesMethod(connector, databaseObjectGuid);

            var task = connector.ExecuteAsync(method);
            await task;

            return method.Result;
        }

        /// <summary>
        /// Returns the values of the GUID's cache group as a new list, or null when no group
        /// exists.
        /// </summary>
        private static List<DashboardVariableModel> GetCachedVariables(IServerConnector connector, string databaseObjectGuid)
        {
            //Check for cache
            var dictionary = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, DashboardVariableModel>(DashboardConstants.DashboardCacheValue, databaseObjectGuid);
            if (dictionary != null)
            {
                return dictionary.Select(t => t.Value).ToList();
            }

            return null;
        }

        private static OpenDataSetMethodWithResult<List<DashboardVariableModel>> CreateAllVariablesMethod(IServerConnector connector, string databaseObjectGuid)
        {
            //Create filter to search for all dashboard variables.
            var filter = new cFilter();

            filter.Comparisons.Add(new cFilterComparison(DashboardDataSetConstants.FieldDatabaseObject, eFieldComparison.Equal, databaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldDeleted, eFieldComparison.Equal, DashboardDataSetConstants.NotDeletedValue));

            // Both name and JSON are fetched because the name column, not the JSON, decides each
            // variable's Name below.
            var method = new OpenDataSetMethodWithResult<List<DashboardVariableModel>>(DashboardConstants.DashboardTypeValue, connector.SessionGUID, new cFieldNames() { DashboardDataSetConstants.FieldName, DashboardDataSetConstants.FieldCacheValue }, filter, null);

            var action = new Action<TableData>(td =>
            {
                var variables = new List<DashboardVariableModel>();
                foreach (var row in td.Table.Rows)
                {
                    // Each row is turned into a model from its stored JSON, and its Name is then
                    // overwritten with the record's name column.
                    var variable = JsonConvert.DeserializeObject<DashboardVariableModel>(row[DashboardDataSetConstants.FieldCacheValue].ToString());
                    variable.Name = row[DashboardDataSetConstants.FieldName].ToString();

                    // When several records share a name, only the first one returned by the query
                    // is kept.
                    if (!variables.Any(v => v.Name == variable.Name))
                        variables.Add(variable);
                }

                // Built-in defaults are appended after the name check, so they are added even if a
                // stored variable has the same name.
                variables.AddRange(DefaultVariableValues.AllDefaultValues);

                var cache = ServerDataCacheManager.GetCacheManager(connector);
                foreach (var variable in variables.ToList())
                {
                    // InsertOrUpdate means that for a name appearing twice in the list, the later
                    // entry is the one left in the cache; iterating over a ToList copy keeps the
                    // loop independent of the list being assigned to Result.
                    cache.InsertOrUpdateToDictionaryGroup(DashboardConstants.DashboardCacheValue, databaseObjectGuid, variable.Name, variable);
                }

                // Result is set only after every variable is cached, so a later
                // GetAllVariablesMethod call finds the whole set in the cache.
                method.Result = variables;
            });

            method.AfterAction = action;

            return method;
        }

        /// <summary>
        /// Writes this token to the database. That mean a new dashboard variable is created.
        /// ATTENTION: when a variable with the same name already exists, the user is asked whether its content should be overwritten.
        /// </summary>
        /// <returns>Returns false if the variable has no name, otherwise true.</returns>
        internal async Task<bool> WriteToDatabase(IServerConnector connector)
        {
            // An unnamed variable cannot be matched or cached by name, so the method stops after
            // showing a message and reports false.
            if (string.IsNullOrEmpty(Name))
            {
                ClientMethods.ShowMessageBox(DashboardTexts.EmptyVariableName, DevExpress.Xpf.Core.DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
                return false;
            }

            //Open Server Connector DataTable for the dashboard variables and look for an existing variable with the same name.
            var table = new ServerConnectorDataTable(connector, DashboardConstants.DashboardTypeValue);

            // Searches for a live record with the same GUID and name to decide between insert and
            // overwrite.
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(DashboardDataSetConstants.FieldDatabaseObject, eFieldComparison.Equal, DatabaseObjectGuid));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldDeleted, eFieldComparison.Equal, DashboardDataSetConstants.NotDeletedValue));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, DashboardDataSetConstants.FieldName, eFieldComparison.Equal, Name));

            await table.Open(filter);

            // No live record with this name exists, so a new record is created.
            if (table.RowCount == 0)
            {
                var fields = new cFields();
                // Both object fields get this model's DatabaseObjectGuid, and the deleted flag is
                // set to the value the queries filter for, so the new record is visible to later
                // lookups.
                fields[DashboardDataSetConstants.FieldDatabaseObject].Value = DatabaseObjectGuid;
                fields[DashboardDataSetConstants.FieldDBObject].Value = DatabaseObjectGuid;
                fields[DashboardDataSetConstants.FieldName].Value = Name;
                fields[DashboardDataSetConstants.FieldDeleted].Value = DashboardDataSetConstants.NotDeletedValue;
                // The whole model, serialized with its short JSON keys, becomes the cache value
                // that the read methods deserialize.
                fields[DashboardDataSetConstants.FieldCacheValue].Value = JsonConvert.SerializeObject(this);

                await connector.InsertRecord(DashboardConstants.DashboardTypeValue, fields);
            }
            else if (ClientMethods.ShowMessageBox(string.Format(DashboardTexts.OverwriteVariable, Name), MessageBoxButton.YesNo, MessageBoxImage.Question, null, true) == MessageBoxResult.Yes)
            {
                // On overwrite only the JSON column changes; the record's name, GUID and deleted
                // flag stay as stored.
                var cacheValue = JsonConvert.SerializeObject(this);

                // The Edit, SetFieldValue and Update calls run in this order on the row opened by
                // the filter above.
                await table.Edit();
                await table.SetFieldValue(DashboardDataSetConstants.FieldCacheValue, cacheValue);
                await table.Update();
            }

            // The cache entry is replaced with this instance under its Name in the
            // DatabaseObjectGuid group after either branch, and then true is returned.
            ServerDataCacheManager.GetCacheManager(connector).InsertOrUpdateToDictionaryGroup(DashboardConstants.DashboardCacheValue, DatabaseObjectGuid, Name, this);

            return true;
        }

        #region Transformations

        /// <summary>
        /// Creates a variable with value from this model with given parameters.
        /// </summary>
        /// <returns>The variable with value model.</returns>
        public DashboardVariableWithValueModel WithValue(VariableWithValueParametersWrapper variableParameters)
        {
            // The passed parameter wrapper is changed in place to point at this definition before
            // it is handed to the chosen model's constructor.
            variableParameters.DashboardVariableModel = this;

            // The control type decides which value model is built; for example BoolEditor yields a
            // CheckboxDashboardVariableWithValueModel.
            switch (ControlType.Type)
            {
                case Enumerables.ControlType.SelectionBox: //Currently SelectableDashboardVariableWithValueModel is used for SelectionBox and ComboBox control types
                case Enumerables.ControlType.ComboBox:
                    return new SelectableDashboardVariableWithValueModel(variableParameters);
                case Enumerables.ControlType.BoolEditor:
                    return new CheckboxDashboardVariableWithValueModel(variableParameters);
                case Enumerables.ControlType.RelativeDateControl:
                    return new RelativeDateDashboardVariableWithValueModel(variableParameters);
                // Every control type not listed above, FilterText and None included, falls back to
                // the plain DashboardVariableWithValueModel.
                default: //FilterText, None
                    return new DashboardVariableWithValueModel(variableParameters);
            }
        }

        #endregion
    }
}
