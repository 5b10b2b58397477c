/*
 * Builds server queries that fetch saved list designs and filters for a database object, and works
 * out which dashboard variables a filter or SQL text refers to. The query builders create an
 * OpenDataSetMethodWithResult, look in the per-connector ServerDataCacheManager for an earlier
 * result, and set ShouldExecute to false when a cached value is found. Builders ending in Method
 * return that method without running it. Their async wrappers, and the name and filter-setting
 * lookups, pass it to connector.ExecuteAsync and return Result. GetSqlVariables turns variables
 * named in SQL text into DynamicQueryParameters, taking values first from tile variables, then
 * from dashboard values and last from variable defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Cache;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using System.Collections.Concurrent;

namespace Velrinex.Client.Common.Helpers
{
    /// <summary>
    /// Static database helper class for easy access to settings,...
    /// </summary>
    public abstract partial class DatabaseHelper
    {
        /// <summary>
        /// Gets the setting structure with the name of the selected listdesign
        /// </summary>
        /// <returns>SettingObjectModel with the selected structure</returns>
        public static async Task<SettingObjectModel> GetDesignByGuid(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignGuid)
        {
            // Building the method separately lets callers that batch or run methods themselves
            // reuse the same query and cache lookup; this wrapper only executes it and returns
            // Result.
            var method = GetDesignByGuidMethod(connector, selectedDatabaseObjectName, selectedListDesignGuid);
            await connector.ExecuteAsync(method);
            return method.Result;
        }

        public static OpenDataSetMethodWithResult<SettingObjectModel> GetDesignByGuidMethod(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignGuid)
        {
            // Only these four columns are requested, so other SettingObjectModel properties are
            // not read from this query.
            var fieldNames = new cFieldNames
            {
                nameof(SettingObjectModel.tStruct),
                nameof(SettingObjectModel.ListDesignGuid),
                nameof(SettingObjectModel.IsTemplate),
                nameof(SettingObjectModel.CreationDate)
            };

            // The three comparisons are ANDed: the row must belong to the resolved database
            // object, must not be a template (IsTemplate compared with the string "0") and must
            // carry the requested guid.
            var filter = new cFilter
            {
                Comparisons =
                {
                    new cFilterComparison(nameof(SettingObjectModel.DatabaseObject),
                        Types.eFieldComparison.Equal, VelrinexServerConnector.GetDatabaseObject(connector, selectedDatabaseObjectName)),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.IsTemplate),
                        Types.eFieldComparison.Equal, "0"),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.ListDesignGuid),
                        Types.eFieldComparison.Equal, selectedListDesignGuid),
                }
            };

            OpenDataSetMethodWithResult<SettingObjectModel> method = new OpenDataSetMethodWithResult<SettingObjectModel>("GetDesings", connector.SettingApiType, fieldNames, filter)
            {
                AfterAction = delegate (TableData tableData)
                {
                    // fillFunction is applied to the raw table for the tStruct column before the
                    // rows are typed. The callback then indexes the first row, so it relies on the
                    // query returning at least one row.
                    DatabaseModelHelper.fillFunction(new List<string>() { nameof(SettingObjectModel.tStruct) })(tableData);
                    var settings = tableData.ToTypedList<SettingObjectModel>();
                    // Only the first row's tStruct has references stripped by
                    // RemoveReferenceFromString; the result is written back through setValue.
                    settings[0].tStruct.setValue(ReferenceClassConverterHelper.RemoveReferenceFromString(settings[0].tStruct.Value));
                }
            };

            // The cache is grouped by "GetDesings" and the database object name, then keyed by
            // guid; a hit becomes Result before anything runs.
            var designs = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, SettingObjectModel>("GetDesings", selectedDatabaseObjectName);
            if (designs != null && designs.ContainsKey(selectedListDesignGuid))
                method.Result = designs[selectedListDesignGuid];
            // ShouldExecute is true only when no cached value was found; the method is returned
            // unexecuted in both cases.
            method.ShouldExecute = method.Result == null;
            return method;
        }

        /// <summary>
        /// Gets the setting structure with the name of the selected listdesign
        /// </summary>
        /// <returns>SettingObjectModel with the selected structure</returns>
        public static async Task<SettingObjectModel> GetDesignByName(IServerConnector connector, string selectedDatabaseObjectName, string selectedListDesignName, bool useFormularV2 = false)
        {
            // Same four columns as the guid lookup.
            var fieldNames = new cFieldNames
            {
                nameof(SettingObjectModel.tStruct),
                nameof(SettingObjectModel.ListDesignGuid),
                nameof(SettingObjectModel.IsTemplate),
                nameof(SettingObjectModel.CreationDate)
            };

            // Besides the database object and non-template checks, this adds a match of
            // SettingApiTypeNameObject against SettingFormularBuilderType. The name argument is
            // compared with the ListDesignGuid column.
            var filter = new cFilter()
            {
                Comparisons =
                {
                    new cFilterComparison(nameof(SettingObjectModel.DatabaseObject),
                        Types.eFieldComparison.Equal, VelrinexServerConnector.GetDatabaseObject(connector, selectedDatabaseObjectName)),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.IsTemplate),
                        Types.eFieldComparison.Equal, "0"),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(Variables.SettingApiTypeNameObject),
                        Types.eFieldComparison.Equal, Variables.SettingFormularBuilderType),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.ListDesignGuid),
                        Types.eFieldComparison.Equal, selectedListDesignName),
                }
            };

            // With useFormularV2 the object name comes from the FormularBuilder API meta name on
            // the target server, falling back to Variables.SettingObjectName when that lookup
            // yields null. Without it SettingObjectName is used directly, not
            // connector.SettingApiType as in the guid lookup.
            MethodWithResult<SettingObjectModel> method = new OpenDataSetMethodWithResult<SettingObjectModel>("GetDesings",
                    useFormularV2 ? VelrinexServerConnector.GetObjectNameByMetaName(connector.TargetDatabaseServer, VelrinexServerConnector.Apis.FormularBuilder_Api_Name) ?? Variables.SettingObjectName : Variables.SettingObjectName,
                    fieldNames, filter)
            {
                AfterAction = delegate (TableData tableData)
                {
                    DatabaseModelHelper.fillFunction(new List<string>() { nameof(SettingObjectModel.tStruct) })(tableData);
                    var settings = tableData.ToTypedList<SettingObjectModel>();
                    // As in the guid lookup, only the first returned row has references stripped
                    // from its tStruct.
                    settings[0].tStruct.setValue(ReferenceClassConverterHelper.RemoveReferenceFromString(settings[0].tStruct.Value));
                }
            };

            // This cache group is keyed by Variables.SettingApiTypeName rather than "GetDesings",
            // so it is separate from the guid lookup's group.
            var designs = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, SettingObjectModel>(Variables.SettingApiTypeName, selectedDatabaseObjectName);
            if (designs != null && designs.ContainsKey(selectedListDesignName))
                method.Result = designs[selectedListDesignName];
            method.ShouldExecute = method.Result == null;
            // ExecuteAsync is called in every case; whether the query actually runs is carried by
            // ShouldExecute set on the line above.
            await connector.ExecuteAsync(method);
            return method.Result;
        }

        /// <summary>
        /// Gets the names of fields used in a cFilter
        /// </summary>
        /// <param name="filter">cFilter with the filter settings</param>
        /// <returns>IEnumerable of strings representing field names</returns>
        public static IEnumerable<string> GetFieldNamesFromFilter(cFilter filter)
        {
            // A null filter or one with no comparisons yields an empty list rather than null.
            var result = new List<string>();
            if (filter == null || filter.Comparisons.Count == 0)
                return result;
            foreach (var filterComparison in filter.Comparisons)
            {
                // A comparison holding a nested Filter is walked recursively, so names inside
                // subgroups are collected as well. Between comparisons and comparisons with an
                // empty field name are skipped. Example: A = 1 AND (B > 2 OR A < 5) yields A, B.
                if (filterComparison.Filter != null)
                    result.AddRange(GetFieldNamesFromFilter(filterComparison.Filter));
                else if (!string.IsNullOrEmpty(filterComparison.FieldName) &&
                         filterComparison.Comparison != Types.eFieldComparison.Between)
                    result.Add(filterComparison.FieldName);
            }

            // Distinct removes names that appear in more than one comparison; the return is a lazy
            // sequence over the list, so each enumeration reapplies Distinct.
            return result.Distinct();
        }

        public static async Task<cFilter> GetFilter(IServerConnector connector, string selectedDatabaseObjectName, string filterName)
        {
            // Same build-then-execute pattern as GetDesignByGuid.
            var method = GetFilterMethod(connector, selectedDatabaseObjectName, filterName);
            await connector.ExecuteAsync(method);
            return method.Result;
        }

        public static OpenDataSetMethodWithResult<cFilter> GetFilterMethod(IServerConnector connector, string selectedDatabaseObjectName, string filterName)
        {
            // Same filter shape as the design lookup by guid; filterName is matched against the
            // ListDesignGuid column.
            var filters = new cFilter()
            {
                Comparisons =
                {
                    new cFilterComparison(nameof(SettingObjectModel.DatabaseObject),
                        Types.eFieldComparison.Equal, VelrinexServerConnector.GetDatabaseObject(connector, selectedDatabaseObjectName)),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.IsTemplate),
                        Types.eFieldComparison.Equal, "0"),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.ListDesignGuid),
                        Types.eFieldComparison.Equal, filterName),
                }
            };

            // The same four columns as the design queries are requested.
            var fieldNames = new cFieldNames { nameof(SettingObjectModel.tStruct), nameof(SettingObjectModel.ListDesignGuid), nameof(SettingObjectModel.IsTemplate), nameof(SettingObjectModel.CreationDate) };
            OpenDataSetMethodWithResult<cFilter> method = new OpenDataSetMethodWithResult<cFilter>("GetDesings", connector.SettingApiType, fieldNames, filters)
            {
                AfterAction = delegate (TableData tableData)
                {
                    DatabaseModelHelper.fillFunction(new List<string>() { nameof(SettingObjectModel.tStruct) })(tableData);
                    var setting = tableData.ToTypedList<SettingObjectModel>()[0];
                }
            };
            // Cached filters live under the "GetFilter" group per database object, keyed by filter
            // name, with cFilter values.
            var designs = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, cFilter>("GetFilter", selectedDatabaseObjectName);
            if (designs != null && designs.ContainsKey(filterName))
                method.Result = designs[filterName];
            // Execution is skipped only when the cache already supplied a filter.
            method.ShouldExecute = method.Result == null;
            return method;
        }

        public static async Task<SettingObjectModel> GetFilterSettingObjectModel(IServerConnector connector, string selectedDatabaseObjectName, string filterName)
        {
            // The extra SettingApiType = "Filter" comparison restricts matches to settings stored
            // as filters.
            var filters = new cFilter()
            {
                Comparisons =
                {
                    new cFilterComparison(nameof(SettingObjectModel.DatabaseObject),
                        Types.eFieldComparison.Equal, VelrinexServerConnector.GetDatabaseObject(connector, selectedDatabaseObjectName)),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.IsTemplate),
                        Types.eFieldComparison.Equal, "0"),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.SettingApiType),
                        Types.eFieldComparison.Equal, "Filter"),
                    new cFilterComparison(Types.eFieldConjunction.AND, nameof(SettingObjectModel.ListDesignGuid),
                        Types.eFieldComparison.Equal, filterName),
                }
            };

            var fieldNames = new cFieldNames { nameof(SettingObjectModel.tStruct), nameof(SettingObjectModel.ListDesignGuid), nameof(SettingObjectModel.IsTemplate), nameof(SettingObjectModel.CreationDate) };
            // Built as a SettingObjectModel query rather than a cFilter one, so the caller
            // receives the whole setting row.
            MethodWithResult<SettingObjectModel> method = new OpenDataSetMethodWithResult<SettingObjectModel>("GetDesings", connector.SettingApiType, fieldNames, filters)
            {
                AfterAction = delegate (TableData tableData)
                {
                    DatabaseModelHelper.fillFunction(new List<string>() { nameof(SettingObjectModel.tStruct) })(tableData);
                    var setting = tableData.ToTypedList<SettingObjectModel>()[0];
                    // References are stripped from the first row's tStruct, the same as in the
                    // design lookups.
                    setting.tStruct.setValue(ReferenceClassConverterHelper.RemoveReferenceFromString(setting.tStruct.Value));
                }
            };
            // This reads the same "GetFilter" cache group as GetFilterMethod but expects
            // SettingObjectModel values for the key.
            var designs = ServerDataCacheManager.GetCacheManager(connector).GetDictionaryGroup<string, string, SettingObjectModel>("GetFilter", selectedDatabaseObjectName);
            if (designs != null && designs.ContainsKey(filterName))
                method.Result = designs[filterName];
            method.ShouldExecute = method.Result == null;
            // Executed here directly; a cache hit leaves ShouldExecute false.
            await connector.ExecuteAsync(method);
            return method.Result;
        }

        /// <summary>
        /// Set the filter from Tile or List, convert Variables  etc
        /// </summary>
        /// <param name="originalFilter"></param>
        /// <returns>FinalFilter with Variables</returns>
        public static async Task<FinalFilterWithVariablesModel> GetFinalFilter(IEnumerable<DashboardVariableModel> allVariables,
                                                                               IEnumerable<DashboardVariableWithValueModel> dashboardVariables,
                                                                               cFilter originalFilter, IServerConnector connector)
        {
            // The result always carries the original filter. When originalFilter is null it is
            // returned with no variables and null dashboardVariables.
            FinalFilterWithVariablesModel result = new FinalFilterWithVariablesModel();
            result.Filter = originalFilter;
            result.UsedVariables = null;
            result.dashboardVariables = null;
            if (originalFilter != null)
            {
                // Field names referenced anywhere in the filter, nested groups included, decide
                // which variables count as used.
                var filterFieldNames = GetFieldNamesFromFilter(originalFilter);
                // dashboardVariables was just set to null, so the next ??= always creates a copy.
                // That List constructor throws on a null source, so dashboardVariables must be
                // non-null whenever a filter is given.
                result.variables ??= new List<UsedVariableModel>();
                result.dashboardVariables ??= new List<DashboardVariableWithValueModel>(dashboardVariables);
                // A variable is kept when GetTextVorlageName of its Topic equals one of the
                // filter's field names; null entries in allVariables are skipped, but allVariables
                // itself must be non-null here.
                result.variables.AddRange(allVariables
                                          .Where(x => x != null)
                                          .Where(x => filterFieldNames.Contains(VariableHelper.GetTextVorlageName(x.Topic)))
                                          .Select((x) => new UsedVariableModel(x.Topic, x.ValueLabel, x.DefaultValueInputControl, x.AllowedTile, x.SelectedTile, x.TileMultiselection, x.ValueInputControl)));
            }
            return result;
        }

        public static List<UsedVariableModel> GetSqlUsedVariableModels(string sqlText, IEnumerable<DashboardVariableModel> allVariables)
        {
            // A null variable list gives an empty result instead of an exception.
            var result = new List<UsedVariableModel>();
            if (allVariables == null)
                return result;

            // Each non-empty name found in the SQL is kept only when a variable has that Topic;
            // SingleOrDefault throws if two variables share the same Topic.
            result.AddRange(SqlHelper.GetVariablesFromSql(sqlText)
                                     .Where(x => !string.IsNullOrEmpty(x))
                                     .Where(x => allVariables.SingleOrDefault(z => z.Topic == x) != null)
                                     .Select((x) => new UsedVariableModel(x)));

            return result;
        }

        public static List<Tuple<string, string, cField, String>> GetSqlUsedVariables(string sqlText, IEnumerable<DashboardVariableModel> allVariables)
        {
            var result = new List<Tuple<string, string, cField, string>>();
            if (allVariables == null)
                return result;

            // Each tuple holds the SQL name, the default-value input control, the input control
            // field and its JSON. The matching variable is looked up again for each element, so
            // the same single-match rule applies.
            result.AddRange(SqlHelper.GetVariablesFromSql(sqlText)
                                     .Where(x => !string.IsNullOrEmpty(x))
                                     .Where(x => allVariables.SingleOrDefault(z => z.Topic == x) != null)
                                     .Select((x) =>
                                         new Tuple<string, string, cField, string>(x, allVariables.SingleOrDefault(z => z.Topic == x)?.DefaultValueInputControl, allVariables.SingleOrDefault(z => z.Topic == x)?.InputControl, allVariables.SingleOrDefault(z => z.Topic == x)?.GetInputControlJson())));

            return result;
        }

        public static DynamicQueryParameters GetSqlVariables(IServerConnector connector, ref string sqlText, IEnumerable<DashboardVariableModel>? allVariables,
                                                              IEnumerable<DashboardVariableWithValueModel>? dashboardVariables, IEnumerable<VariableModel>? tileVariables)
        {
            // Parameters are added in priority order: tile variables, then dashboard values, then
            // variable defaults. Each later pass only sees names the earlier passes left in
            // variablesInSql.
            DynamicQueryParameters rUsedParameters = new DynamicQueryParameters();
            // The names are read before any tile substitution, so names replaced in the text below
            // stay in this collection for the later passes.
            var variablesInSql = SqlHelper.GetVariablesFromSql(sqlText);
            var converter = new DashboardVariableToDefaultValueConverter(connector);

            if (tileVariables != null)
            {
                // Tile variables with PassToTile are written into sqlText as literal default
                // values, which updates the caller's string through ref. The remaining tile
                // variables become parameter values for the names found in the SQL.
                sqlText = SqlHelper.ReplaceVariablesWithDefaultValues(sqlText, tileVariables.Where(x => x.PassToTile), converter);
                var variablesValues = SqlHelper.GetVariableValuesListFromSqlVariablePane(tileVariables.Where(x => !x.PassToTile), variablesInSql, converter);
                rUsedParameters.AddRange(variablesValues);
            }

            if (dashboardVariables != null)
            {
                // The loop iterates a ToList snapshot because matched names are removed from
                // variablesInSql inside it.
                foreach (var variableName in variablesInSql.ToList())
                {
                    var item = dashboardVariables.SingleOrDefault(x => x.Topic == variableName);
                    // A dashboard variable with a null Value is not used, so its name falls
                    // through to the default-value pass.
                    if (item != null && item.Value != null)
                    {
                        // The parameter name is the SQL variable name with its prefix removed by
                        // RemoveVarPrefix.
                        var varName = SqlHelper.RemoveVarPrefix(variableName);
                        rUsedParameters.Add(new DynamicQueryParameter() { Name = varName, Value = item.Value });
                        variablesInSql.Remove(variableName);
                    }
                }
            }

            if (allVariables != null)
            {
                foreach (var variableName in variablesInSql.ToList())
                {
                    // A variable is matched by Topic first and by ValueLabel only when no Topic
                    // matches; either lookup throws if more than one variable matches.
                    var variable = allVariables.SingleOrDefault(x => x.Topic == variableName);
                    if (variable == null) variable = allVariables.SingleOrDefault(x => x.ValueLabel == variableName);

                    if (variable != null)
                    {
                        var varName = SqlHelper.RemoveVarPrefix(variableName);
                        rUsedParameters.Add(new DynamicQueryParameter()
                        {
                            Name = varName,
                            Value = converter.Convert(variable.DefaultValue, null, null, null) ?? string.Empty
                        });
                        variablesInSql.Remove(variableName);
                    }
                }
            }
            // Names matched by no source get no parameter and remain in the SQL text unchanged.
            return rUsedParameters;
        }
    }
}
