/*
 * Loads saved filter and design settings from the server as SettingObjectModel lists, and rewrites
 * cFilter comparisons so that dashboard variables are resolved to concrete values or recorded as
 * used. The loaders call a server method, deserialize each entry's JSON into a FilterWrapper, skip
 * entries that fail to parse, and keep or drop entries depending on whether they hold a subfilter.
 * The two ChangeFilterValuesToVariables overloads walk a filter's top-level comparisons. They copy
 * plain comparisons, expand subfilter comparisons from setting variables, and hand other values to
 * GetComparisonValueAsync, which can recurse and append to, or remove from, the output filter
 * being built. Default values come from converters built by GetDefaultValueConverterAsync and
 * cached per variable model in a static dictionary, and the user name is cached in a static field,
 * so both live for the whole process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility.Helpers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.ServerConnector;
using System.Collections;
using Newtonsoft.Json;
using ControlExtensions = Velrinex.Client.Controls.Dashboard.Extensions.ControlExtensions;
using Velrinex.Client.Common.Helpers;
using WindowsDesktop = Velrinex.Client.Common.Helpers.WindowsDesktop;

namespace Velrinex.Client.Common.Helpers
{
    public abstract partial class DatabaseHelper
    {
        private static readonly Type DatabaseType = typeof(DatabaseHelper);

        /// <summary>
        /// Read from ServerConnector.CurrentConnector on every access, so callers get whichever
        /// connector is current at the time of the call rather than one captured earlier.
        /// </summary>
        public static IServerConnector Connector => Velrinex.Client.Common.ServerConnector.ServerConnector.CurrentConnector;
        /// <summary>
        /// Evaluated through Connector each time, so it reflects the current connector's state.
        /// </summary>
        public static bool IsOffline => Connector.IsOffline;

        /// <summary>
        /// The user name for "#CIS_user#", fetched from the server once and kept for the process.
        /// </summary>
        private static string _user;

        /// <summary>
        /// The default value converter last built for each variable model (GetDefaultValueConverterAsync).
        /// </summary>
        private static readonly ConcurrentDictionary<DashboardVariableModel, DashboardVariableToDefaultValueConverter> _oldAvailableConverters = new ConcurrentDictionary<DashboardVariableModel, DashboardVariableToDefaultValueConverter>();

        /// <summary>
        /// The date of the given time, at midnight.
        /// </summary>
        private static DateTime ClearTime(DateTime time)
        {
            return time.Date;
        }

        /// <summary>
        /// Builds one FieldModel per DatabaseFields entry, with the key as Name and the value as
        /// Informations, then overlays saved display settings matched by Name. Saved fields whose
        /// names are not in DatabaseFields are dropped, fields with no saved match keep their
        /// defaults, and a null sqlFields returns the fresh list as is. If two saved fields share a
        /// name, FirstOrDefault picks the earlier one.
        /// </summary>
        public static IEnumerable<FieldModel> GenerateSqlFields(SqlQueryInformations sqlInformations, List<FieldModel> sqlFields)
        {
            // load all fields
            List<FieldModel> fields = sqlInformations.DatabaseFields.Select(x => new FieldModel { Name = x.Key, Informations = x.Value }).ToList();

            // update all saved values
            if (sqlFields != null)
                foreach (FieldModel field in fields)
                {
                    // find matching field
                    FieldModel savedField = sqlFields.FirstOrDefault(x => x.Name == field.Name);
                    // With no saved field of the same name, this field keeps the defaults set when
                    // it was created from DatabaseFields.
                    if (savedField != null)
                    {
                        // update values
                        field.VisibleIndex = savedField.VisibleIndex;
                        // Only the four display properties are carried over. Name and Informations
                        // stay as read from DatabaseFields, so field metadata always comes from
                        // the current server data.
                        field.PreferredWidth = savedField.PreferredWidth;
                        field.CellStyleKey = savedField.CellStyleKey;
                        field.Caption = savedField.Caption;
                    }
                }

            return fields;
        }

        /// <summary>
        /// Returns a new cFilter whose Comparisons list holds one new VariableCFilterComparison per
        /// input comparison, in the same order. The input filter's list is not modified.
        /// </summary>
        public static cFilter ChangeComparisonTypes(cFilter filter)
        {
            cFilter filterTmp = new cFilter();
            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                // A non-null second value is tested first. A comparison that has both a second
                // value and a nested Filter therefore takes this branch, and its Filter is not
                // passed on. The conjunction is set through the object initializer on this path.
                if (comparison.ComparisonValue2 != null)
                {
                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, comparison.Comparison, comparison.ComparisonValue, comparison.ComparisonValue2) { Conjunction = comparison.Conjunction });
                }
                else if (comparison.Filter == null)
                {
                    // A comparison with no second value and no nested filter is rebuilt from its
                    // single value.
                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                }
                else
                {
                    // A nested filter is passed on by itself, and the comparison's own values are
                    // not given to this constructor.
                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.Filter));
                }
            }

            return filterTmp;
        }

        public static async Task<IEnumerable<SettingObjectModel>> GetAvailableFiltersForObject(string databaseObjectName, bool force)
        {
            // The type name "cFilter" selects filter settings. The result is null when the server
            // call returns null, and entries holding a subfilter are left out because
            // ignoreFieldValue keeps its false default.
            return await GetAvailableSettingsForObject(Connector, databaseObjectName, "cFilter", SettingType.Filter, force);
        }

        public static async Task<IEnumerable<SettingObjectModel>> GetAvailableDesignsForObject(string databaseObjectName, bool force)
        {
            // Same as the filter loader above, with the type name "cDesign" and
            // SettingType.Design.
            return await GetAvailableSettingsForObject(Connector, databaseObjectName, "cDesign", SettingType.Design, force);
        }

        /// <summary>
        /// Calls cGetFiltersAndViews instead of cLoadAvailableFilter, and reads the settings from
        /// labSettings.lab rather than from the Access properties. It returns the list together
        /// with the connector and raw call result, so a caller can keep working with the same
        /// response. Unlike GetAvailableSettingsForObject, it takes the filter from wrapper.Value
        /// and uses each property key as both name and id.
        /// </summary>
        public static async Task<OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>>> GetAvailableSettingsForObjectMethod(IServerConnector connector, string databaseObjectName, string typeName, SettingType type, bool force, bool ignoreFieldValue = false)
        {
            var tempFilterList = new List<SettingObjectModel>();

            var sqlResult = await cGetFiltersAndViews.ExecuteMethod(connector, new cGetFiltersAndViewsBody
            {
                Datenbank = databaseObjectName,
                Typ = typeName,
                ForceReload = force,
            });
            // A null server result gives an empty list with null connector and result, not a null
            // return. GetAvailableSettingsForObject returns null in the same case.
            if (sqlResult == null)
                return new OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>>(tempFilterList, null, null);

            ControlExtensions.ParseWithProperties(sqlResult.AufrufErgebnis?.labSettings?.lab, results =>
            {
                foreach (var property in results.properties)
                {
                    // The cast to string sits outside the try block, so only errors thrown during
                    // JSON deserialization make an entry be skipped.
                    string jsonMutation = (string)property.Value.storeValue;

                    FilterWrapper wrapper;
                    try
                    {
                        wrapper = JsonConvert.DeserializeObject<FilterWrapper>(jsonMutation);
                    }
                    catch
                    {
                        // Any deserialization exception drops this one entry, and the remaining
                        // properties are still processed.
                        continue;
                    }

                    cFilter usedFilter = wrapper.Value;
                    // Settings whose filter holds a top-level subfilter comparison are excluded
                    // here. A null filter counts as having none and is kept.
                    if (ContainsSubfilter(usedFilter))
                        continue;

                    // The property key is passed as both name and id, and the property's text is
                    // used as the display text.
                    tempFilterList.Add(new SettingObjectModel(property.Key, property.Key, property.Value.text, type, usedFilter, wrapper.FilterType, wrapper.Fields, wrapper.SqlFields, wrapper.IsForceOrDiagram));
                }
            });

            return new OpenDataSetMethodWithResult<IEnumerable<SettingObjectModel>>(tempFilterList, sqlResult.Connector, sqlResult.AufrufErgebnis);
        }

        /// <summary>
        /// Builds two cLoadAvailableFilter server methods for GlobalState.ActualMask, first for
        /// "cFilter" and then for "cDesign", both without a forced reload, and returns them in that
        /// order. The method has no await, so the task it returns is already complete when the
        /// method returns.
        /// </summary>
        public static async Task<IEnumerable<IServerMethod>> GetPreloadingSettingMethods(IServerConnector connector)
        {
            List<IServerMethod> tasks = new List<IServerMethod>();
            tasks.Add(cLoadAvailableFilter.ExecuteMethodOnAfterNow(connector, new cLoadAvailableFilterBody
            {
                Datenbank = GlobalState.ActualMask,
                Typ = "cFilter",
                ForceReload = false
            }));
            tasks.Add(cLoadAvailableFilter.ExecuteMethodOnAfterNow(connector, new cLoadAvailableFilterBody
            {
                Datenbank = GlobalState.ActualMask,
                Typ = "cDesign",
                ForceReload = false
            }));
            return tasks;
        }

        /// <summary>
        /// Loads the settings with cLoadAvailableFilter and reads each access property's
        /// LastChanged text as the FilterWrapper JSON. The name comes from access.Name, the id from
        /// access.ID as a string, and the display text from AccessName. Entries with a top-level
        /// subfilter are skipped unless ignoreFieldValue is true.
        /// </summary>
        public static async Task<IEnumerable<SettingObjectModel>> GetAvailableSettingsForObject(IServerConnector connector, string databaseObjectName, string typeName, SettingType type, bool force, bool ignoreFieldValue = false)
        {
            var tempFilterList = new List<SettingObjectModel>();

            var ergebnis = await cLoadAvailableFilter.ExecuteMethod(connector, new cLoadAvailableFilterBody
            {
                Datenbank = databaseObjectName,
                Typ = typeName,
                ForceReload = force,
            });
            // A null result stands for a failed call, and callers receive null rather than an
            // empty list. The wrappers for filters and designs pass that null through unchanged.
            if (ergebnis == null)
                return null;

            // Cast throws InvalidCastException if any value in properties is not an
            // AufrufErgebnisAccessProperty. The try block only covers the deserialization.
            foreach (AufrufErgebnisAccessProperty access in ergebnis.AufrufErgebnis.Access.properties.Values.Cast<AufrufErgebnisAccessProperty>())
            {
                FilterWrapper wrapper;
                try
                {
                    wrapper = JsonConvert.DeserializeObject<FilterWrapper>(access.LastChanged);
                }
                catch
                {
                    continue;
                }

                cFilter usedFilter = wrapper.Filter;
                // When ignoreFieldValue is true, every entry that parsed is kept, whether or not
                // it holds a subfilter.
                if (ignoreFieldValue || !ContainsSubfilter(usedFilter))
                    tempFilterList.Add(new SettingObjectModel(access.Name, access.ID.ToString(), access.AccessName, type, usedFilter, wrapper.FilterType, wrapper.Fields, wrapper.SqlFields, wrapper.IsForceOrDiagram));
            }

            return tempFilterList;
        }
        
        /// <summary>
        /// Same server call and parsing as GetAvailableSettingsForObject, with the opposite
        /// selection: only settings whose filter has a top-level subfilter comparison are kept, and
        /// access.Name serves as both name and id.
        /// </summary>
        public static async Task<IEnumerable<SettingObjectModel>> GetAvailableSettingsForObjectByName(IServerConnector connector, string databaseObjectName, string typeName, SettingType type, bool force)
        {
            var tempFilterList = new List<SettingObjectModel>();

            var ergebnis = await cLoadAvailableFilter.ExecuteMethod(connector, new cLoadAvailableFilterBody
            {
                Datenbank = databaseObjectName,
                Typ = typeName,
                ForceReload = force,
            });
            if (ergebnis == null)
                return null;

            foreach (AufrufErgebnisAccessProperty access in ergebnis.AufrufErgebnis.Access.properties.Values.Cast<AufrufErgebnisAccessProperty>())
            {
                FilterWrapper wrapper;
                try
                {
                    wrapper = JsonConvert.DeserializeObject<FilterWrapper>(access.LastChanged);
                }
                catch
                {
                    continue;
                }

                cFilter usedFilter = wrapper.Filter;
                // Null and empty filters make ContainsSubfilter return false, so such entries are
                // never included by this method.
                if (ContainsSubfilter(usedFilter))
                    tempFilterList.Add(new SettingObjectModel(access.Name, access.Name, access.AccessName, type, usedFilter, wrapper.FilterType, wrapper.Fields, wrapper.SqlFields, wrapper.IsForceOrDiagram));
            }

            return tempFilterList;
        }

        /// <summary>
        /// Walks only the top-level comparisons of filter and builds a new cFilter plus the list of
        /// variables found. Subfilter comparisons are resolved against dashboardVariables by
        /// CollectSubfilterVariables. Comparisons with a value are copied, and their value is
        /// recorded as a variable name unless they are range or set comparisons. Comparisons
        /// without a value go through GetComparisonValueAsync, which may itself append to filterTmp
        /// and the variable list before this method adds its own entry.
        /// </summary>
        public static async Task<FinalFilterWithVariablesModel> ChangeFilterValuesToVariables(cFilter filter, IEnumerable<DashboardVariableModel> allVariables, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, IServerConnector connector)
        {
            var filterTmp = new cFilter();
            var variables = new List<UsedVariableModel>();

            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                switch (comparison)
                {
                    case CSubfilterComparison:
                        switch (comparison)
                        {
                            case CSubfilterComparison:
                            {
                                CollectSubfilterVariables(variables, comparison, dashboardVariables, filterTmp, comparison);
                                break;
                            }
                        }
                        break;
                    default:
                    {
                        if (comparison.ComparisonValue != null && comparison is not CSubfilterComparison)
                        {
                            if (!(comparison.Comparison == eFieldComparison.Between || comparison.Comparison == eFieldComparison.In || comparison.Comparison == eFieldComparison.NotIn))
                            {
                                // The value is cast to string, which throws InvalidCastException
                                // when a non-range comparison carries any other kind of value.
                                variables.Add(new UsedVariableModel
                                {
                                    VariableName = (string)comparison.ComparisonValue,
                                    FieldName = comparison.FieldName
                                });
                                filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                            }
                            else
                            {
                                // Between, In and NotIn values are read as a string array whose
                                // first entry names the variable. SingleOrDefault throws when more
                                // than one dashboard variable has that name. On either branch the
                                // comparison is copied unchanged and no used variable is recorded.
                                if (dashboardVariables.SingleOrDefault(x => x.Variable == ((string[])comparison.ComparisonValue)[0])?.GlobalVariable is VariableModel variableModel)
                                {
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                                }
                                else
                                {
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                                }
                            }
                        }
                        else
                        {
                            // A null value matches neither the string nor the cFilter case in
                            // GetComparisonValueAsync and comes back unchanged. A returned cFilter
                            // is wrapped as a subfilter comparison with an empty variable name and
                            // ComparisonTypeAny. Any other result becomes the value of the copied
                            // comparison.
                            var change = await GetComparisonValueAsync(comparison, comparison.ComparisonValue, allVariables, connector, variables, filterTmp);
                            if (change is cFilter changedFilter)
                            {
                                filterTmp.Comparisons.Add(new CSubfilterComparison(comparison.FieldName, changedFilter, string.Empty, ConnectionTypes.ComparisonTypeAny));
                            }
                            else
                            {
                                filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, change));
                            }
                        }

                        break;
                    }
                }
            }

            return new FinalFilterWithVariablesModel { Filter = filterTmp, UsedVariables = variables };
        }

        /// <summary>
        /// Always records the subfilter's variable and field as used. A CSubfilterComparison is
        /// added to filterTmp only when the dashboard variable of that name holds a
        /// SettingObjectModel whose Value deserializes to a FilterWrapper. Otherwise the subfilter
        /// is left out of the output but still listed as used. ChangeFilterValuesToVariables passes
        /// the same comparison as both comparison and fieldComparison.
        /// </summary>
        private static void CollectSubfilterVariables(ICollection<UsedVariableModel> usedVariables, cFilterComparison comparison, IEnumerable<DashboardVariableWithValueModel> dashboardVariables, cFilter filterTmp, cFilterComparison fieldComparison)
        {
            var subcomp = (CSubfilterComparison)comparison;
            usedVariables.Add(new UsedVariableModel
            {
                VariableName = subcomp.Variable,
                FieldName = subcomp.FieldName
            });
            // Unlike the loaders above, this deserialization is not wrapped in try, so invalid
            // JSON in the setting's Value throws to the caller. SingleOrDefault also throws when
            // two dashboard variables share the name.
            if (dashboardVariables.SingleOrDefault(x => x.Variable == subcomp.Variable)?.GlobalVariable is SettingObjectModel settingObject && JsonConvert.DeserializeObject<FilterWrapper>(settingObject.Value) is { } filterWrapper)
            {
                filterTmp.Comparisons.Add(new CSubfilterComparison(fieldComparison.FieldName, filterWrapper.Filter, subcomp.Variable, subcomp.Condition));
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of comparisonValue. Strings are scanned for '#'-delimited
        /// variable tokens, cFilter values are walked comparison by comparison with recursion, and
        /// anything else is returned unchanged. Besides its return value, it appends to
        /// usedVariableNames and filterTmp and can remove filterTmp's last comparison, so it
        /// depends on what the caller added before the call. Every entry added to usedVariableNames
        /// takes the list's current count as its Order.
        /// </summary>
        private static async Task<object> GetComparisonValueAsync(cFilterComparison comparison, object comparisonValue, IEnumerable<DashboardVariableModel> dashboardVariableModels, IServerConnector connector, ICollection<UsedVariableModel> usedVariableNames, cFilter filterTmp)
        {
            switch (comparisonValue)
            {
                case string str:
                {
                    // lastIndex moves past each token's closing '#', so the scan finds tokens in
                    // order and never revisits one. For "a #x# b" the first pass finds '#' at 2
                    // and 4, giving the token "#x#", and the next search starts at 5.
                    int lastIndex = 0;
                    while (true)
                    {
                        int startIndex = str.IndexOf("#", lastIndex);
                        int endIndex = str.IndexOf("#", startIndex + 1);

                        // The loop ends when either delimiter is missing. A single unpaired '#'
                        // therefore ends the scan, and anything after it is not examined.
                        if (startIndex == -1 || endIndex == -1)
                            break;

                        // The length endIndex - startIndex keeps the closing '#', so for
                        // "#current_project#" at index 0 this reads "current_project#". That token
                        // is skipped without resolving a variable, and the check is
                        // case-sensitive.
                        if (str.Substring(startIndex + 1, endIndex - startIndex) == "current_project#")
                        {
                            lastIndex = endIndex + 1;
                            continue;
                        }

                        string value = str.Substring(startIndex, endIndex - startIndex + 1);
                        // The token keeps its '#' delimiters, so a model matches only if its
                        // Variable also includes them. The comparison ignores case through ToLower
                        // on both sides, and the first match wins.
                        DashboardVariableModel globalValue = dashboardVariableModels.FirstOrDefault(x => x.Variable.ToLower() == value.ToLower());

                        // Every path through this loop body ends in break, continue or return, so
                        // it runs at most once and serves as a block that can be left early.
                        while (true)
                        {
                            DashboardVariableToDefaultValueConverter converter;
                            bool result;
                            // A date variable is expanded here only when ComparisonValue differs from
                            // the condition string. When ComparisonValue equals it, the branch below
                            // returns the token or the value list instead.
                            if (!(globalValue is null) && (globalValue.Type == sVarDescriptionType.VAR_TYPE_DATE && (!comparison.ComparisonValue.Equals(str))))
                            {
                                converter = await GetDefaultValueConverterAsync(globalValue, connector, string.Empty);
                                result = globalValue.Id == Guid.Empty;
                            }
                            else if (comparison.ComparisonValue.Equals(str))
                            {
                                switch (comparison.Comparison)
                                {
                                    default:
                                        {
                                            // A string with no matching dashboard variable is
                                            // recorded as a whole, with no field name.
                                            if (globalValue == null)
                                                usedVariableNames.Add(new UsedVariableModel
                                                {
                                                    VariableName = str,
                                                    Order = usedVariableNames.Count
                                                });

                                            // The count covers the whole shared list, so entries
                                            // added for earlier comparisons also make this return
                                            // the current token instead of the full string.
                                            return usedVariableNames.Count > 0
                                               ? value
                                               : str;
                                        }
                                    case eFieldComparison.Between:
                                        // Between expects ComparisonValue to be a string
                                        // array, and In and NotIn any string sequence. Each item
                                        // goes through DashboardVariableReplacement, and the
                                        // result is returned as an array rather than a string.
                                        var finalValue = ((string[])comparison.ComparisonValue).Select(item => DashboardVariableReplacement(item, dashboardVariableModels, usedVariableNames)).ToArray();
                                        return finalValue;
                                    case eFieldComparison.In:
                                    case eFieldComparison.NotIn:
                                        var finalValueIn = ((IEnumerable<string>)comparison.ComparisonValue).Select(item => DashboardVariableReplacement(item, dashboardVariableModels, usedVariableNames)).ToArray();
                                        return finalValueIn;
                                }
                            }
                            else
                            {
                                // The whole original comparisonValue string is passed as the
                                // converter's fieldName argument.
                                converter = await GetDefaultValueConverterAsync(globalValue, connector, (string)comparisonValue);
                                result = globalValue == null;
                            }
                            if (result)
                                break;

                            // Only date variables change anything here. Variables of any other
                            // type leave filterTmp untouched, and the scan moves on to the next
                            // token.
                            switch (globalValue.Type)
                            {
                                case sVarDescriptionType.VAR_TYPE_DATE:
                                {
                                    // The converted default date is held in comparisonValue and
                                    // used only for the comparisons added below. The method still
                                    // returns the original string.
                                    comparisonValue = converter.Convert(globalValue.DefaultValue, typeof(System.DateTime), null, CultureInfo.CurrentUICulture);
                                    var dateThree = globalValue.DefaultValue.DateThree(globalValue.DateThreeOption);
                                    // When a third date exists, the comparison the caller added
                                    // last is removed and replaced by the date comparisons below.
                                    // RemoveAt throws if filterTmp is still empty.
                                    if (dateThree != null)
                                        filterTmp.Comparisons.RemoveAt(filterTmp.Comparisons.Count - 1);
                                    switch (comparison.Comparison)
                                    {
                                        case eFieldComparison.Between:
                                            // The range runs from the converted default date to the third date.
                                            filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Between, (DateTime?)comparisonValue, dateThree));
                                            break;
                                        case eFieldComparison.IsEmpty:
                                        default:
                                            switch (comparison.Comparison)
                                            {
                                                // Greater and Less use the third date as their
                                                // bound. The cast throws InvalidOperationException
                                                // when DateThree returned null, and these two
                                                // comparisons are added without the original
                                                // conjunction.
                                                case eFieldComparison.Greater:
                                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Greater, (DateTime)dateThree));
                                                    break;
                                                case eFieldComparison.Less:
                                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Less, (DateTime)dateThree));
                                                    break;
                                                default:
                                                    // Every other comparison type, including IsEmpty,
                                                    // keeps the original conjunction and compares
                                                    // against the converted default date.
                                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, (DateTime?)comparisonValue));
                                                    break;
                                            }

                                            break;
                                    }
                                }
                                    break;
                            }

                            break;
                        }

                        lastIndex = endIndex + 1;
                    }
                    string filterDate = str;
                    // Once any variable has been recorded in the shared list, the string is
                    // returned as is and the id lookup below is skipped.
                    if (usedVariableNames.Count > 0)
                        return filterDate;

                    if (dashboardVariableModels != null)
                    {
                        // ComparisonValue must be a GUID string here, or the Guid constructor throws.
                        // An unknown id gives null, and that returns filterDate below.
                        object compValue = dashboardVariableModels.FirstOrDefault(x => x.ID == new Guid((string)comparison.ComparisonValue))?.GlobalVariable;

                        // This loop also runs at most once. It ends at the final break or at the
                        // early return when the found object is not a variable model.
                        while (true)
                        {
                            // A setting variable whose JSON parses as a FilterVariableWrapper
                            // supplies the dates from GetCurrentValues. Its ComparisonType string
                            // goes through Enum.Parse, which throws on a name that is not in
                            // eFieldComparison.
                            if (compValue is SettingObjectModel settingObjectModel && JsonConvert.DeserializeObject<FilterVariableWrapper>(settingObjectModel.Value) is { } tempFilterDate)
                            {
                                DateTime[] tempDates = tempFilterDate.GetCurrentValues;
                                switch (Enum.Parse<eFieldComparison>(tempFilterDate.ComparisonType))
                                {
                                    case eFieldComparison.Between:
                                        comparisonValue = tempDates;
                                        comparison = new cFilterComparison(comparison.FieldName, eFieldComparison.Between, comparisonValue);
                                        break;
                                    case eFieldComparison.LessEqual:
                                        comparisonValue = tempDates[0];
                                        comparison = new cFilterComparison(comparison.FieldName, eFieldComparison.LessEqual, comparisonValue);
                                        break;
                                    case eFieldComparison.Greater:
                                    case eFieldComparison.Less:
                                    default:
                                        comparisonValue = tempDates[0];
                                        // For the default types at least two current values are
                                        // read. With values [d1, d2] and d1 different from d2,
                                        // this adds field Less d2 and field Greater d1 to
                                        // filterTmp. When d1 equals d2, nothing is added.
                                        if (!tempDates[0].Equals(tempDates[1]))
                                        {
                                            filterTmp.Comparisons.Add(new cFilterComparison(comparison.FieldName, eFieldComparison.Less, tempDates[1]));
                                            filterTmp.Comparisons.Add(new cFilterComparison(comparison.FieldName, eFieldComparison.Greater, tempDates[0]));
                                        }
                                        comparison = new cFilterComparison(comparison.FieldName, eFieldComparison.LessEqual, tempDates[1]);
                                        break;
                                }
                            }
                            else if (!(compValue is DashboardVariableModel variableModel))
                            {
                                return filterDate;
                            }
                            else if (variableModel.Type == sVarDescriptionType.VAR_TYPE_DATE)
                            {
                                // The three dates come from the model's option settings. DateTwo
                                // is checked before DateThree, so when both exist the upper bound
                                // is DateTwo.
                                comparisonValue = variableModel.DefaultValue.DateOne(variableModel.DateOneCustomValue, variableModel.DateOneOption, variableModel.DateOneExtension);
                                DateTime? dateTwo = variableModel.DefaultValue.DateTwo(variableModel.DateTwoCustomValue, variableModel.DateTwoOption, variableModel.DateTwoExtension);
                                DateTime? dateThree = variableModel.DefaultValue.DateThree(variableModel.DateThreeOption);

                                // As in the token branch, a non-null third date replaces the
                                // comparison the caller added last.
                                if (dateThree != null)
                                    filterTmp.Comparisons.Remove(filterTmp.Comparisons[filterTmp.Comparisons.Count - 1]);
                                if (dateTwo != null)
                                {
                                    // The added pair is Less than the upper date and Greater than
                                    // DateOne. When neither a second nor a third date exists,
                                    // nothing is added to filterTmp.
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Less, dateTwo));
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Greater, comparisonValue));
                                    comparison = new VariableCFilterComparison(comparison.FieldName, eFieldComparison.LessEqual, comparisonValue);
                                }
                                else if (dateThree != null)
                                {
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Less, dateThree));
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.FieldName, eFieldComparison.Greater, comparisonValue));
                                    comparison = new VariableCFilterComparison(comparison.FieldName, eFieldComparison.LessEqual, comparisonValue);

                                }
                                else
                                {
                                    comparison = new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparisonValue);
                                }
                            }
                            break;
                        }
                    }
                    return filterDate;
                }
                // C# tests the type patterns before default whatever their order, so null,
                // numbers, arrays and every other value that is neither a string nor a cFilter are
                // returned unchanged here.
                default:
                    return comparisonValue;

                case cFilter subfilter:
                {
                    // count is taken once, before any item is processed. The check further down
                    // therefore compares against the size filterTmp had when the subfilter walk
                    // began, not the size before the current item.
                    int count = filterTmp.Comparisons.Count;
                    // The loop iterates over a copy of the subfilter's comparisons taken before it
                    // starts. The Select cast throws if an item is not a cFilterComparison.
                    foreach (cFilterComparison item in new List<cFilterComparison>(subfilter.Comparisons.Select(x => (cFilterComparison)x)))
                    {
                        cFilterComparison subComparison = item;
                        if (IsValidDashboardVariableName(subComparison.ComparisonValue, out string cFilterName))
                        {
                            if (dashboardVariableModels != null)
                            {
                                // This block runs once for every dashboard variable holding a
                                // SettingObjectModel. subComparison keeps the latest replacement,
                                // and every pass that leaves it as a CSubfilterComparison adds it
                                // to filterTmp. With several such variables, the same field can
                                // therefore be added more than once.
                                foreach (DashboardVariableModel settingObject in dashboardVariableModels.Where(x => x.GlobalVariable is SettingObjectModel))
                                {
                                    while (true)
                                    {
                                        FilterWrapper filterWrapper = JsonConvert.DeserializeObject<FilterWrapper>(((SettingObjectModel)settingObject.GlobalVariable).Value);
                                        // The filter must be exactly of type cFilter. A subclass
                                        // instance does not replace the comparison.
                                        if (filterWrapper != null && filterWrapper.Filter.GetType() == typeof(cFilter))
                                        {
                                            subComparison = new CSubfilterComparison(subComparison.FieldName, filterWrapper.Filter, cFilterName, subComparison.Condition);
                                        }
                                        switch (subComparison)
                                        {
                                            case CSubfilterComparison _:
                                                filterTmp.Comparisons.Add(subComparison);
                                                break;
                                        }
                                        // A VariableCFilterComparison with a string value records
                                        // that string as a used variable with the next order
                                        // number.
                                        switch (subComparison is VariableCFilterComparison variableComparison ? variableComparison.ComparisonValue : null)
                                        {
                                            case string vari:
                                                if (vari == (string)subComparison.ComparisonValue)
                                                    usedVariableNames.Add(new UsedVariableModel
                                                    {
                                                        VariableName = vari,
                                                        Order = usedVariableNames.Count
                                                    });
                                                break;
                                        }
                                        break;
                                    }
                                }
                            }
                            // Once anything has been added since the walk began, every later item
                            // whose value passes IsValidDashboardVariableName skips the handling
                            // below as well, not just the item that caused the addition.
                            if (filterTmp.Comparisons.Count > count) continue;
                        }

                        // The VariableCFilterComparison case is tested before default despite its
                        // position. default takes every comparison that is not a
                        // VariableCFilterComparison.
                        switch (subComparison)
                        {
                            default:
                            {
                                if (subComparison is not CSubfilterComparison)
                                {
                                    if (subComparison.ComparisonValue is string)
                                    {
                                        string condition = (string)subComparison.ComparisonValue;
                                        // A string containing '%' is recorded as a used variable
                                        // with its field, unless it starts with "A(" or "C(".
                                        if (condition.Contains("%") && !condition.StartsWith("A(") && !condition.StartsWith("C("))
                                            usedVariableNames.Add(new UsedVariableModel
                                            {
                                                VariableName = condition,
                                                FieldName = subComparison.FieldName,
                                                Order = usedVariableNames.Count
                                            });
                                    }

                                    // Between, In and NotIn comparisons are not added to filterTmp
                                    // here. Every other comparison is copied with its original
                                    // values.
                                    switch (subComparison.Comparison)
                                    {
                                        default:
                                            filterTmp.Comparisons.Add(new VariableCFilterComparison(subComparison.Conjunction, subComparison.FieldName, subComparison.Comparison, subComparison.ComparisonValue));
                                            break;

                                        case eFieldComparison.Between:
                                        case eFieldComparison.In:
                                        case eFieldComparison.NotIn:
                                            break;
                                    }
                                }
                                else
                                {
                                    // The recursion receives the enclosing comparisonValue rather
                                    // than this comparison's own value, and it adds to the same
                                    // filterTmp and used list.
                                    object cond = await GetComparisonValueAsync(subComparison, comparisonValue, dashboardVariableModels, connector, usedVariableNames, filterTmp);

                                    switch (cond)
                                    {
                                        // A string result containing '{' adds nothing for this
                                        // comparison.
                                        case string strCond when strCond.Contains('{'):
                                            break;
                                        default:
                                            {
                                                if (IsValidDashboardVariableName(subComparison.ComparisonValue, out string name))
                                                {
                                                    // The model is taken from the first variable whose
                                                    // Variable equals the raw value and whose
                                                    // GlobalVariable is itself a DashboardVariableModel.
                                                    // Otherwise it is the first variable whose Variable
                                                    // equals the name given by
                                                    // IsValidDashboardVariableName.
                                                    DashboardVariableModel vari = dashboardVariableModels.FirstOrDefault(x =>
                                                            x.Variable ==
                                                            (string)subComparison.ComparisonValue)?.GlobalVariable is DashboardVariableModel variablePV
                                                        ? variablePV
                                                        : dashboardVariableModels.FirstOrDefault(x => x.Variable == name);

                                                    if (vari?.Name != null)
                                                    {
                                                        // A named model makes the comparison be copied
                                                        // unchanged. break then leaves the switch, so no
                                                        // used variable is recorded for it.
                                                        filterTmp.Comparisons.Add(new VariableCFilterComparison(subComparison.Conjunction, subComparison.FieldName, subComparison.Comparison, subComparison.ComparisonValue));
                                                        break;
                                                    }
                                                }
                                                // The recursion result is recorded as the variable
                                                // name through a string cast, so it must be a string
                                                // or null.
                                                if (subComparison is CSubfilterComparison)
                                                    usedVariableNames.Add(new UsedVariableModel
                                                    {
                                                        VariableName = (string)cond,
                                                        FieldName = subComparison.FieldName,
                                                        Order = usedVariableNames.Count
                                                    });
                                                break;
                                            }
                                    }
                                }
                                break;
                            }
                            case VariableCFilterComparison:
                            {
                                // The resolved value only decides whether the comparison is added.
                                // The copy added below carries the original ComparisonValue, not
                                // cond.
                                object cond = await GetComparisonValueAsync(subComparison, comparisonValue, dashboardVariableModels, connector, usedVariableNames, filterTmp);

                                switch (cond)
                                {
                                    case string strCond when strCond.Contains('{'):
                                        break;
                                    default:
                                    {
                                        filterTmp.Comparisons.Add(new VariableCFilterComparison(subComparison.Conjunction, subComparison.FieldName, subComparison.Comparison, subComparison.ComparisonValue));
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    // The result is filterTmp itself, the caller's own output filter, not a
                    // separate filter built from the subfilter.
                    return filterTmp;
                }
            }
        }

        /// <summary>
        /// Reuses the cached converter for this model only when the default value is a string, a
        /// cached entry exists, and several checks on its AllowedValues pass. Those checks include
        /// non-empty AllowedValues, a restriction type other than NONE, and a failed Contains test
        /// on the length of the matching restriction value, or of the default itself, together with
        /// fieldName. Otherwise it builds allowed values from the model's restriction and replaces
        /// them for a few special variable names. The new converter is then stored, overwriting any
        /// earlier entry for that model.
        /// </summary>
        private static async Task<DashboardVariableToDefaultValueConverter> GetDefaultValueConverterAsync(
            DashboardVariableModel globalValue, IServerConnector connector, string fieldName)
        {
            // A restriction entry matches when "#" + key + "#" equals the default string. Its
            // value is then used in the length check, and otherwise the default string's own
            // length is used.
            if (globalValue.DefaultValue is string variable && _oldAvailableConverters.TryGetValue(globalValue,
                    out DashboardVariableToDefaultValueConverter converter) &&
                (!globalValue.Type.HasRestrictionType((int[])converter.AllowedValues) ||
                 (converter.AllowedValues is {Length: > 0} &&
                  globalValue.RestrictionType != sVarDescriptionRestriction.VAR_RESTRICT_TYPE_NONE &&
                  !converter.AllowedValues.Contains(
                      (((IEnumerable<cKeyValue>)globalValue.RestrictionData).FirstOrDefault(item => $"#{item.key}#" == variable)?.value ?? variable).Length, fieldName))) &&
                converter.AllowedValues is {Length: > 0} &&
                globalValue.RestrictionType != sVarDescriptionRestriction.VAR_RESTRICT_TYPE_NONE &&
                !converter.AllowedValues.Contains(((IEnumerable<cKeyValue>)globalValue.RestrictionData).FirstOrDefault(item => $"#{item.key}#" == variable)?.value.Length??variable.Length, fieldName))
            {
                return converter;
            }

            // Restriction-derived values are the result for every variable name that none of the
            // cases below matches.
            object allowedValues = globalValue.Type.RestrictionToValues(globalValue.RestrictionType,
                globalValue.RestrictionData);
            switch (globalValue.Variable)
            {
                // The allowed values become the program list from WindowsDesktop.
                case "#program_name#":
                {
                    allowedValues = WindowsDesktop.Programs;
                    break;
                }
                case "#CIS_user#":
                {
                    // The name is fetched only while _user is null and then kept for the process,
                    // even if the connector changes later. Spaces become underscores and a '+'
                    // joins the two parts, so first name "A B" and last name "C" give "A_B+C".
                    if (_user == null)
                    {
                        var user = await cCIS_user.ExecuteMethod(connector);
                        _user = user.AufrufErgebnis.Value.SFirstname.Replace(" ", "_") + "+" + user.AufrufErgebnis.Value.SLastname.Replace(" ", "_");
                    }
                    allowedValues = _user;
                    break;
                }
                // This case applies only when the default value is the string "now". Any other
                // default keeps the restriction values. The server time is used, with its time of
                // day cleared by ClearTime.
                case "#now_date#" when globalValue.DefaultValue is "now":
                {
                    allowedValues = ClearTime(await connector.GetServerTime());
                    break;
                }
                case "#current_date#":
                {
                    allowedValues = await ConvertCurrentDate(globalValue, connector);
                    break;
                }
                case "#treptower_svw_category_name#":
                {
                    // Categories are loaded with a forced reload. A null result returns a null
                    // converter and nothing is cached.
                    var ergebnis = await cLoadAccess.ExecuteMethod(connector, new cLoadAccessBody
                    {
                        Datenbank = GlobalState.ActualMask,
                        Typ = "cCategory:refCategoryTargetBalancing",
                        ForceReload = true,
                    });
                    if (ergebnis == null)
                        return null;

                    cLoadAccessResultHelper helper = new cLoadAccessResultHelper(ergebnis.Connector, ergebnis.AufrufErgebnis);
                    List<cCategory> cCategories = (await helper.CreateEntitiesOfType<cCategory>()).ToList();

                    cCategory category = null;
                    // KeysToCheck is tried in array order, and the first category whose SCategory
                    // equals a key wins. When no key matches, allowedValues becomes null.
                    for (int i = 0; i < KeysToCheck.Length; i++)
                    {
                        string key = KeysToCheck[i];
                        category = cCategories.FirstOrDefault(x => x.SCategory == key);
                        if (category != null)
                            break;
                    }

                    allowedValues = category?.SCategory;
                    break;
                }
                case "#actual_benefit_feature#":
                {
                    // Diagrams are not loaded and a reload is forced. A null result returns null
                    // and nothing is cached.
                    var ergebnis = await cGetAvailableFeatures.ExecuteMethod(connector, new cGetAvailableFeaturesBody { Datenbank = GlobalState.ActualMask, LoadDiagrams = false, ForceReload = true });
                    if (ergebnis == null)
                        return null;
                    var helper = new cGetAvailableFeaturesResultHelper(ergebnis.Connector, ergebnis.AufrufErgebnis);

                    cBenefitAnalyzeAttribute feature = null;
                    // The first key in KeysToCheck that finds a feature wins, and the feature's
                    // IID is used as a string. No match gives null.
                    for (int i = 0; i < KeysToCheck.Length; i++)
                    {
                        feature = await helper.FindBenefitAnalyzeAttributeByKeyWord(KeysToCheck[i]);
                        if (feature != null)
                            break;
                    }

                    allowedValues = feature?.IID.ToString();
                    break;
                }
                case "#current_project#":
                {
                    // The load uses a fixed criteria string. First throws
                    // InvalidOperationException when no education unit comes back.
                    var ergebnis = await cLoadAccess.ExecuteMethod(connector, new cLoadAccessBody
                    {
                        Datenbank = GlobalState.ActualMask,
                        CriteriaRequest = true,
                        Criteria = "EUF2627 Sommersemester 2022"
                    });
                    if (ergebnis == null)
                        return null;

                    var helper = new cLoadAccessResultHelper(ergebnis.Connector, ergebnis.AufrufErgebnis);
                    cEducationUnit education = (await helper.CreateEntitiesOfType<cEducationUnit>()).First();

                    allowedValues = education.SEducationUnit;
                    break;
                }
            }

            // This converter replaces any earlier cache entry for the same model, as compared by
            // the dictionary's key equality.
            converter = new DashboardVariableToDefaultValueConverter(allowedValues);
            _oldAvailableConverters[globalValue] = converter;
            return converter;
        }

        /// <summary>
        /// Builds a converter for the variable and returns a FilterVariableWrapper when one can be
        /// derived, together with either the wrapper's current values or, when there is no wrapper,
        /// the model itself. In the else branch the wrapper comes from a setting variable found by
        /// the GUID in ComparisonValue, which must then be a GUID string.
        /// </summary>
        private static async Task<Tuple<FilterVariableWrapper, object>> ResolveFilterVariableAsync(IEnumerable<DashboardVariableWithValueModel> variables, IEnumerable<DashboardVariableModel> dashboardVariableModels, DashboardVariableModel compValue, IServerConnector connector, cFilterComparison comparison)
        {
            FilterVariableWrapper filterDate = null;
            if (compValue.GetType() == typeof(VariableModel) || compValue is DashboardVariableModel)
            {
                DashboardVariableToDefaultValueConverter converter = await GetDefaultValueConverterAsync(compValue, connector, string.Empty);
                // A date wrapper is produced only when ComparisonValue is an empty string. Its range is
                // one day, given as the same converted date twice.
                if (compValue.Type == sVarDescriptionType.VAR_TYPE_DATE && comparison.ComparisonValue.Equals(string.Empty))
                {
                    var date = converter.Convert(compValue.DefaultValue, typeof(System.DateTime), null, CultureInfo.CurrentUICulture);
                    filterDate = new FilterVariableWrapper(eFieldComparison.Equal, new[] { (DateTime)date, (DateTime)date });
                }
            }
            else
            {
                object comp = dashboardVariableModels.FirstOrDefault(x => x.ID == new Guid((string)comparison.ComparisonValue))?.GlobalVariable;
                if (comp is SettingObjectModel settingObject && JsonConvert.DeserializeObject<FilterVariableWrapper>(settingObject.Value) is { } tempFilterDate)
                {
                    filterDate = tempFilterDate;
                }
            }
            // Item2 holds GetCurrentValues when a wrapper exists and otherwise the compValue
            // model, so callers check Item1 before treating Item2 as values.
            return new Tuple<FilterVariableWrapper, object>(filterDate, filterDate != null ? (object)filterDate.GetCurrentValues : compValue);
        }

        /// <summary>
        /// Walks the same top-level comparisons as the other overload but collects
        /// FilterVariableWrapper objects instead of used-variable records. Integer and date range
        /// comparisons linked to a VariableModel get a resolved range, and the wrappers of all
        /// variables of the same type are gathered with them. Comparisons without a value go
        /// through GetComparisonValueAsync with a throwaway used-variable list.
        /// </summary>
        public static async Task<Tuple<cFilter, List<FilterVariableWrapper>>> ChangeFilterValuesToVariables(cFilter filter, IEnumerable<DashboardVariableWithValueModel> variables, IEnumerable<DashboardVariableModel> allVariables, IServerConnector connector)
        {
            var filterTmp = new cFilter();
            var filterList = new List<FilterVariableWrapper>();

            foreach (cFilterComparison comparison in filter.Comparisons)
            {
                switch (comparison)
                {
                    #region Variables
                    case CSubfilterComparison:
                        switch (comparison)
                        {
                            case CSubfilterComparison:
                            {
                                var subcomp = (CSubfilterComparison)comparison;
                                // Mirrors CollectSubfilterVariables but records nothing as used
                                // and passes subcomp.Field as the field. A setting that does not
                                // resolve leaves the subfilter out of the result.
                                if (variables.SingleOrDefault(x => x.Variable == subcomp.Variable)?.GlobalVariable is SettingObjectModel settingObject && JsonConvert.DeserializeObject<FilterWrapper>(settingObject.Value) is { } filterWrapper)
                                {
                                    filterTmp.Comparisons.Add(new CSubfilterComparison(subcomp.Field, filterWrapper.Filter, subcomp.Variable, subcomp.Condition));
                                }
                                break;
                            }
                        }
                        break;
                    #endregion
                    #region Filter
                    default:
                    {
                        if (comparison.ComparisonValue != null && comparison is not CSubfilterComparison)
                        {
                            if (comparison.Comparison is not (eFieldComparison.Between or eFieldComparison.In or eFieldComparison.NotIn))
                            {
                                // A non-range value is cast to string to build the wrapper, so any
                                // other value type throws here.
                                filterList.Add(new FilterVariableWrapper((string)comparison.ComparisonValue));
                                filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                            }
                            else
                            {
                                // The first entry of the string array names the variable. A
                                // VariableModel of a type other than integer or date adds nothing
                                // at all, while a variable that is not a VariableModel is copied
                                // unchanged at the else branch.
                                if (variables.SingleOrDefault(x => x.Variable == ((string[])comparison.ComparisonValue)[0])?.GlobalVariable is VariableModel variableModel)
                                {
                                    if (variableModel.Type == sVarDescriptionType.VAR_TYPE_INTEGER)
                                    {
                                        var compValue = await ResolveFilterVariableAsync(variables, allVariables, variableModel, connector, comparison);
                                        // When no wrapper was resolved, the range is the first
                                        // ComparisonValue entry parsed twice, for example "5" gives [5,
                                        // 5]. int.Parse throws on non-numeric text.
                                        var tuple = (compValue.Item1 is null ? (object)new[] { int.Parse(((string[])comparison.ComparisonValue)[0]), int.Parse(((string[])comparison.ComparisonValue)[0]) } : compValue.Item2!);
                                        var list = new List<FilterVariableWrapper>();
                                        // Every integer VariableModel in variables is resolved
                                        // against the same comparison, and only those that produce
                                        // a wrapper join the list passed to the new wrapper.
                                        foreach (var item in variables)
                                        {
                                            if (item.GlobalVariable is VariableModel currentValue && currentValue.Type == sVarDescriptionType.VAR_TYPE_INTEGER)
                                            {
                                                var tempList = await ResolveFilterVariableAsync(variables, allVariables, currentValue, connector, comparison);
                                                if (tempList.Item1 is not null)
                                                    list.Add(tempList.Item1);
                                            }
                                        }
                                        // The range is cast to an int array, so Item2 must be one
                                        // when a wrapper was resolved. The last argument is the
                                        // first entry parsed as an int.
                                        filterList.Add(new FilterVariableWrapper(comparison.Comparison, (int[])tuple, list.ToArray(), comparison.Condition, (int?)int.Parse(((string[])comparison.ComparisonValue)[0]) ?? null));
                                        filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, tuple));
                                    }
                                    else if (variableModel.Type == sVarDescriptionType.VAR_TYPE_DATE)
                                    {
                                        var compValue = await ResolveFilterVariableAsync(variables, allVariables, variableModel, connector, comparison);
                                        // Without a resolved wrapper, the range comes from DateOne
                                        // and DateTwo applied to the first ComparisonValue entry. The
                                        // cast on the other path requires Item2 to be a DateTime
                                        // array.
                                        var tuple = compValue.Item1 is null ? new DateTime[] { ((string[])comparison.ComparisonValue)[0].DateOne(variableModel.DateOneExtension), ((string[])comparison.ComparisonValue)[0].DateTwo(variableModel.DateTwoExtension) } : (DateTime[])compValue.Item2;
                                        var list = new List<FilterVariableWrapper>();
                                        // As in the integer branch, each date VariableModel is
                                        // resolved against the same comparison, and only resolved
                                        // wrappers are kept.
                                        foreach (var item in variables)
                                        {
                                            if (item.GlobalVariable is VariableModel currentValue && currentValue.Type == sVarDescriptionType.VAR_TYPE_DATE)
                                            {
                                                var tempList = await ResolveFilterVariableAsync(variables, allVariables, currentValue, connector, comparison);
                                                if (tempList.Item1 is not null)
                                                    list.Add(tempList.Item1);
                                            }
                                        }
                                        // The last two arguments recompute DateOne and DateTwo
                                        // from the first entry, independently of whether the range
                                        // itself came from a wrapper.
                                        filterList.Add(new FilterVariableWrapper(comparison.Comparison, (DateTime[])tuple, list.ToArray(), comparison.Condition, ((string[])comparison.ComparisonValue)[0].DateOne(variableModel.DateOneExtension), ((string[])comparison.ComparisonValue)[0].DateTwo(variableModel.DateTwoExtension)));
                                        filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, tuple));
                                    }
                                }
                                else
                                {
                                    filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, comparison.ComparisonValue));
                                }
                            }
                        }
                        else
                        {
                            // A new used-variable list is passed and then discarded, so any
                            // variable names recorded during resolution are lost. Comparisons
                            // added to filterTmp during the call stay in place.
                            var change = await GetComparisonValueAsync(comparison, comparison.ComparisonValue, allVariables, connector, new List<UsedVariableModel>(), filterTmp);
                            if (change is cFilter changedFilter)
                            {
                                filterTmp.Comparisons.Add(new CSubfilterComparison(comparison.FieldName, changedFilter, string.Empty, ConnectionTypes.ComparisonTypeAny));
                            }
                            else
                            {
                                filterTmp.Comparisons.Add(new VariableCFilterComparison(comparison.Conjunction, comparison.FieldName, comparison.Comparison, change));
                            }
                        }

                        break;
                    }
                    #endregion
                }
            }

            return new Tuple<cFilter, List<FilterVariableWrapper>>(filterTmp, filterList);
        }

        /// <summary>
        /// Inspects only the top-level comparisons. A subfilter nested deeper is not detected, and
        /// a null filter or an empty comparison list gives false.
        /// </summary>
        public static bool ContainsSubfilter(cFilter filter)
        {
            if (filter == null || !filter.Comparisons.Any())
                return false;

            return filter.Comparisons.Any(x => x is CSubfilterComparison);
        }
    }
}
