/*
 * Nested helper classes for DatabaseHelper, each keeping the values a query needs in public fields
 * and exposing small methods that callers pass to LINQ calls such as Any, or call on a loaded
 * TableData. The predicate classes run both sides of a comparison through the Holder003 Slot19
 * accessor, or through another accessor chain, and hand the pair to QueryCursor.Invoke with
 * QueryCursor.Default. A caller must set a class's fields before using its methods. The two loader
 * classes take rows from a TableData, build a SettingObjectModel or a cFilter, store it in the
 * connector's dictionary group under SettingsKey and SettingName, and publish it through a result
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Serialization;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Utility;
using Velrinex.Client.Common.Dashboard.BusinessLogicLayer.Wrappers;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Database;
using Newtonsoft.Json;

namespace Velrinex.Client.Common.Helpers {
    public abstract partial class DatabaseHelper {

        private sealed partial class ComparisonValueClosure {
            internal bool MatchesValue(DashboardVariableModel av) {
                // Value is cast to DashboardVariableModel, so a Value of any other runtime type
                // throws InvalidCastException before any comparison runs.
                return QueryCursor.Invoke(Holder003.Invoke(av, Holder003.Slot19), Holder003.Invoke((DashboardVariableModel)Value, Holder003.Slot19), QueryCursor.Default);
            }

            /// <summary>
            /// Lets callers test the shared static Instance before relying on GetInstance, which
            /// hands back the same reference and may return null.
            /// </summary>
            internal static bool IsInstanceNull() {
                return Instance == null;
            }

            internal static ComparisonValueClosure GetInstance() {
                return Instance;
            }
        }

        /// <summary>
        /// Holds one Variable and offers two predicates over the same Slot19 comparison, one for
        /// plain models and one for models that carry a value.
        /// </summary>
        private sealed class FilterContext {
            public DashboardVariableModel Variable;

            internal bool MatchesVariableWithValue(DashboardVariableWithValueModel v) {
                return QueryCursor.Invoke(Holder003.Invoke(v, Holder003.Slot19), Holder003.Invoke(Variable, Holder003.Slot19), QueryCursor.Default);
            }

            internal bool MatchesVariable(DashboardVariableModel av) {
                return QueryCursor.Invoke(Holder003.Invoke(av, Holder003.Slot19), Holder003.Invoke(Variable, Holder003.Slot19), QueryCursor.Default);
            }
        }

        /// <summary>
        /// Keeps two captured variables so that two different lookups can each get their own
        /// predicate without building a second object.
        /// </summary>
        private sealed class StepState {
            public DashboardVariableModel FirstVariable;
            public DashboardVariableModel SecondVariable;

            internal bool MatchesFirstVariable(DashboardVariableModel dv) {
                return QueryCursor.Invoke(Holder003.Invoke(dv, Holder003.Slot19), Holder003.Invoke(FirstVariable, Holder003.Slot19), QueryCursor.Default);
            }

            internal bool MatchesSecondVariable(DashboardVariableModel dv) {
                return QueryCursor.Invoke(Holder003.Invoke(dv, Holder003.Slot19), Holder003.Invoke(SecondVariable, Holder003.Slot19), QueryCursor.Default);
            }
        }

        private sealed class ComparisonFilter {
            public CSubfilterComparison Comparison;

            internal bool MatchesComparison(DashboardVariableWithValueModel vm) {
                // The right-hand side is not read from a variable but from Comparison, through
                // InstanceHolder92 and then the SelfInstanceHolderAb name accessor.
                return QueryCursor.Invoke(Holder003.Invoke(vm, Holder003.Slot19), SelfInstanceHolderAb.Invoke(InstanceHolder92.Invoke(Comparison, InstanceHolder92.Instance01), SelfInstanceHolderAb.nameProperty), QueryCursor.Default);
            }
        }

        private sealed class FilterTypeSelector {
            public cFilter Filter;
            public int Index;
            public Func<FilterType, bool> TypeMatcher;

            internal bool MatchesFilterType(FilterType filterType) {
                // The comparisons are read from Filter on each call.
                IEnumerable<cFilterComparison> comparisons = (IEnumerable<cFilterComparison>)StateHolder62.Invoke(Filter, StateHolder62.Holder62Slot01);
                // ElementAt(Index) throws ArgumentOutOfRangeException when Index is negative or
                // not below the number of comparisons, so Index has to point at an existing
                // comparison.
                return QueryCursor.Invoke(ColumnNameAccessor.Invoke(filterType, ColumnNameAccessor.Instance19), DialogHandler.Invoke(SelfInstanceHolderE.Invoke(comparisons.ElementAt(Index), SelfInstanceHolderE.valueProperty), DialogHandler.Slot01), QueryCursor.Default);
            }
        }

        private sealed class DesignByGuidMethodContext {
            public IServerConnector Connector;
            public string SettingsKey;
            public string SettingName;
            public OpenDataSetMethodWithResult<SettingObjectModel> SettingsResult;

            /// <summary>
            /// Starts from null, so any row count other than exactly one leaves the result null.
            /// For example, two matching rows yield no setting at all.
            /// </summary>
            internal void LoadSettings(TableData td) {
                SettingObjectModel setting = null;
                object rows = Waypoint.Invoke(StateHolder17.Invoke(td, StateHolder17.Holder17Slot04), Waypoint.Fallback);
                if (GetRowCount(rows) == 1) {
                    // Only the first and only row is read; each of the following calls pulls one
                    // column from it through DialogHandler and writes it to a property of the
                    // model.
                    IDataRow row = StringSlicer.Invoke(rows, 0, StringSlicer.rowAt);
                    SettingObjectModel model = new SettingObjectModel();
                    SelfInstanceHolderAo.Invoke(model, DialogHandler.Invoke(SingletonHolder654.Invoke(row, SingletonHolder635.Invoke(17076, SingletonHolder635.SharedInstance1), SingletonHolder654.Instance3), DialogHandler.Slot01), SelfInstanceHolderAo.nameTarget);
                    SelfInstanceHolderAo.Invoke(model, DialogHandler.Invoke(SingletonHolder654.Invoke(row, SingletonHolder635.Invoke(6404, SingletonHolder635.SharedInstance1), SingletonHolder654.Instance3), DialogHandler.Slot01), SelfInstanceHolderAo.descriptionTarget);
                    // Reads the same column key as the previous line, so two different properties
                    // of the model receive the same text.
                    SingletonHolder11.Invoke(model, DialogHandler.Invoke(SingletonHolder654.Invoke(row, SingletonHolder635.Invoke(6404, SingletonHolder635.SharedInstance1), SingletonHolder654.Instance3), DialogHandler.Slot01), SingletonHolder11.Instance05);
                    InstanceHolder013.Invoke(model, DialogHandler.Invoke(SingletonHolder654.Invoke(row, SingletonHolder635.Invoke(9348, SingletonHolder635.SharedInstance1), SingletonHolder654.Instance3), DialogHandler.Slot01), InstanceHolder013.Slot03);
                    // The type is fixed to GRID whatever the row contains.
                    StaticSelfHolder74.Invoke(model, SettingType.GRID, StaticSelfHolder74.Instance01);
                    setting = model;
                }
                // The cache entry is written before the result is set, and it is written even when
                // setting is null, so a miss is stored as a null entry.
                SingletonHolder322.Invoke(Connector, SingletonHolder322.Instance1).InsertOrUpdateToDictionaryGroup<string, string, SettingObjectModel>(SingletonHolder635.Invoke(17164, SingletonHolder635.SharedInstance1), SettingsKey, SettingName, setting);
                SettingsResult.Result = setting;
            }

            internal static int GetRowCount(object rows) {
                // Throws InvalidCastException when rows is not an ICollection<IDataRow>, and
                // NullReferenceException when rows is null.
                return ((ICollection<IDataRow>)rows).Count;
            }
        }

        private sealed class FilterLoader {
            public OpenDataSetMethodWithResult<cFilter> FilterResult;
            public IServerConnector Connector;
            public string SettingsKey;
            public string SettingName;

            internal void LoadFilters(TableData td) {
                object rows = Waypoint.Invoke(StateHolder17.Invoke(td, StateHolder17.Holder17Slot04), Waypoint.Fallback);
                // Any positive count is accepted. With three rows only row 0 is used, and with
                // zero rows neither the result nor the cache is touched.
                if (GetRowCount(rows) > 0) {
                    // The chosen column of the first row holds JSON, which Newtonsoft deserializes
                    // into a FilterWrapper whose filter is then read out.
                    FilterWrapper wrapper = JsonConvert.DeserializeObject<FilterWrapper>(DialogHandler.Invoke(SingletonHolder654.Invoke(StringSlicer.Invoke(rows, 0, StringSlicer.rowAt), SingletonHolder635.Invoke(9348, SingletonHolder635.SharedInstance1), SingletonHolder654.Instance3), DialogHandler.Slot01));
                    FilterResult.Result = StateHolder142.Invoke(wrapper, StateHolder142.filterProperty);
                    // The filter is read from the wrapper a second time for the cache, so the
                    // result and the cache entry hold the value returned by the same accessor.
                    SingletonHolder322.Invoke(Connector, SingletonHolder322.Instance1).InsertOrUpdateToDictionaryGroup<string, string, cFilter>(SingletonHolder635.Invoke(17200, SingletonHolder635.SharedInstance1), SettingsKey, SettingName, StateHolder142.Invoke(wrapper, StateHolder142.filterProperty));
                }
            }

            internal static int GetRowCount(object rows) {
                return ((ICollection<IDataRow>)rows).Count;
            }
        }

        private sealed class SqlUsedVariableContext {
            public IEnumerable<DashboardVariableModel> Variables;

            /// <summary>
            /// A new name holder is made on each call, so separate calls never share a captured
            /// name.
            /// </summary>
            internal bool HasVariable(string variable) {
                VariableNameHolder holder = new VariableNameHolder();
                holder.Name = variable;
                // Any stops at the first match and returns false for an empty sequence; a null
                // Variables makes it throw ArgumentNullException.
                return Variables.Any(holder.MatchesName);
            }
        }

        private sealed class VariableNameHolder {
            public string Name;

            internal bool MatchesName(DashboardVariableModel av) {
                return QueryCursor.Invoke(Holder003.Invoke(av, Holder003.Slot19), Name, QueryCursor.Default);
            }
        }

        private sealed class SqlUsedVariablesContext {
            public IEnumerable<DashboardVariableModel> Variables;

            /// <summary>
            /// Same approach as HasVariable above, with its own matcher class carrying the name
            /// being looked up.
            /// </summary>
            internal bool ContainsVariable(string variable) {
                VariableNameMatcher matcher = new VariableNameMatcher();
                matcher.Name = variable;
                return Variables.Any(matcher.MatchesName);
            }
        }

        private sealed class VariableNameMatcher {
            public string Name;

            internal bool MatchesName(DashboardVariableModel av) {
                return QueryCursor.Invoke(Holder003.Invoke(av, Holder003.Slot19), Name, QueryCursor.Default);
            }
        }

        private sealed class ValueVariableMatcher {
            public string Name;

            /// <summary>
            /// Same name test as the matchers above, applied to models that carry a value.
            /// </summary>
            internal bool MatchesNameWithValue(DashboardVariableWithValueModel dv) {
                return QueryCursor.Invoke(Holder003.Invoke(dv, Holder003.Slot19), Name, QueryCursor.Default);
            }
        }

        private sealed class NamedVariableMatcher {
            public string Name;

            internal bool MatchesName(DashboardVariableModel dv) {
                return QueryCursor.Invoke(Holder003.Invoke(dv, Holder003.Slot19), Name, QueryCursor.Default);
            }

            internal bool MatchesFormattedName(DashboardVariableModel dv) {
                // Name is not compared as given: SingletonHolder763 first combines it with a value
                // from SingletonHolder635, and the variable's Slot19 value is compared against
                // that result.
                return QueryCursor.Invoke(Holder003.Invoke(dv, Holder003.Slot19), SingletonHolder763.Invoke(SingletonHolder635.Invoke(171772, SingletonHolder635.SharedInstance1), Name, SingletonHolder763.Slot299), QueryCursor.Default);
            }
        }

        private sealed class QueryParameterBinder {
            public string Name;

            internal bool MatchesVariableName(VariableModel tv) {
                // Unlike the matchers above, the name is read from a VariableModel through the
                // SelfInstanceHolderAb variable-name accessor rather than through Holder003.
                return QueryCursor.Invoke(SelfInstanceHolderAb.Invoke(tv, SelfInstanceHolderAb.variableNameProperty), Name, QueryCursor.Default);
            }
        }

        private sealed partial class DefaultValueConverterHolder {
            /// <summary>
            /// Converter is an instance field, while Instance is a single static shared by every
            /// caller of the class.
            /// </summary>
            public DashboardVariableToDefaultValueConverter Converter;
            private static DefaultValueConverterHolder Instance;
        }
    }
}
