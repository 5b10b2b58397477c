/*
 * Loads a KPI tile's main value and an optional benchmark value from SQL, a Lua script or an
 * aggregated database-object field, then derives the relative difference between them and picks a
 * colour threshold. LoadData runs the two sources in order and hands each result to a private
 * property setter, and each setter triggers the next step. Setting MainValue or BenchmarkValue
 * formats its text and recomputes the difference. The difference setter re-selects the threshold,
 * and the threshold setter repaints the tile background. Property updates go through
 * UIThread.Invoke, while queries and scripts run in the awaited async methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common.Logging;
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public class KpiViewModel : RefreshableTileViewModel
    {
        /// <summary>
        /// The tile the factory builds for this model, hosted by the parent in the given layout.
        /// </summary>
        public KpiViewModel(KpiModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl) : this()
        {
            Initialize(model, parent, layoutControl);
        }

        #region Private fields

        /// <summary>
        /// Last selected threshold; replaced on every reselection, never mutated in place.
        /// </summary>
        private ThresholdModel _actualThreshold;
        private double _benchmarkValue;
        private string _benchmarkValueText;
        private double _calculatedDifference;
        /// <summary>
        /// Three-state indicator: null for a tiny positive difference, false for a zero difference,
        /// true otherwise.
        /// </summary>
        private bool? _iconPlus;
        /// <summary>
        /// Raw result of the main source: an object from SQL or Lua, or a string from a
        /// database-object aggregate.
        /// </summary>
        private object _mainValue;
        
        private string _mainValueText;

        #endregion

        #region Public properties

        public ThresholdModel ActualThreshold
        {
            get => _actualThreshold;
            set
            {
                _actualThreshold = value;
                OnPropertyChanged(nameof(ActualThreshold));
                // Every reselection repaints the tile, even if the same threshold is chosen again.
                UpdateTileColor();
            }
        }

        public bool DisplayCalculatedDifference
        {
            // Reads and writes TileModel directly; this view model keeps no copy of the flag.
            get => TileModel.DisplayCalculatedDifference;
            set
            {
                TileModel.DisplayCalculatedDifference = value;
                OnPropertyChanged(nameof(DisplayCalculatedDifference));
            }
        }

        public IEnumerable<ThresholdModel> AvailableThresholds
        {
            get => TileModel.AvailableThresholds;
            set
            {
                TileModel.AvailableThresholds = value;
                OnPropertyChanged(nameof(AvailableThresholds));
            }
        }

        public string BenchmarkTitle
        {
            // The getter passes the stored title through Loc(), while the setter stores the value
            // it receives unchanged.
            get => TileModel.BenchmarkTitle.Loc();
            set
            {
                TileModel.BenchmarkTitle = value;
                OnPropertyChanged(nameof(BenchmarkTitle));
            }
        }

        public double BenchmarkValue
        {
            get => _benchmarkValue;
            set
            {
                _benchmarkValue = value;
                OnPropertyChanged(nameof(BenchmarkValue));
                // Reformats the text and recomputes the difference, so a new benchmark updates the
                // threshold without a reload.
                UpdateBenchmarkValueText();
            }
        }

        public string BenchmarkValueText
        {
            get => _benchmarkValueText;
            set
            {
                _benchmarkValueText = value;
                OnPropertyChanged(nameof(BenchmarkValueText));
            }
        }

        public double CalculatedDifference
        {
            get => _calculatedDifference;
            set
            {
                _calculatedDifference = value;
                OnPropertyChanged(nameof(CalculatedDifference));
                // Any change of the difference, including a change to NaN, re-runs threshold
                // selection.
                UpdateActualThreshold();
            }
        }

        public bool? IconPlus
        {
            get => _iconPlus;
            set
            {
                _iconPlus = value;
                OnPropertyChanged(nameof(IconPlus));
            }
        }

        public string MainTitle
        {
            get => TileModel.MainTitle.Loc();
            set
            {
                TileModel.MainTitle = value;
                OnPropertyChanged(nameof(MainTitle));
            }
        }
        
        /// <summary>
        /// Private, so only SetMainValue changes it; its setter starts the text, difference and
        /// threshold chain.
        /// </summary>
        private object MainValue
        {
            get => _mainValue;
            set
            {
                _mainValue = value;
                OnPropertyChanged(nameof(MainValue));
                UpdateMainValueText();
            }
        }

        public string MainValueText
        {
            get => _mainValueText;
            set
            {
                _mainValueText = value;
                OnPropertyChanged(nameof(MainValueText));
            }
        }
        
        public bool ReverseCalculation
        {
            get => TileModel.ReverseCalculation;
            set
            {
                TileModel.ReverseCalculation = value;
                OnPropertyChanged(nameof(ReverseCalculation));
            }
        }

        public KpiModel TileModel
        {
            // Yields null when the base model is not a KpiModel.
            get => base.TileModel as KpiModel;
            set
            {
                base.TileModel = value;
                OnPropertyChanged(nameof(TileModel));
            }
        }
        
        #endregion

        #region Constructor

        public KpiViewModel()
        {
            // NaN marks "no value yet"; UpdateCalculatedDifference and UpdateActualThreshold test
            // for it to choose their paths.
            _benchmarkValue = double.NaN;
            _calculatedDifference = double.NaN;
        }

        #endregion

        #region Private methods

        private void UpdateTileColor()
        {
            var color = ActualThreshold?.Color;
            // Only a threshold with a non-null Color repaints; the brush itself comes from
            // BackgroundColor.
            if (color != null)
            {
                UIThread.Invoke(() =>
                {
                    Background = ActualThreshold.BackgroundColor.ToBrush();
                }, false);
            }
        }

        private void UpdateCalculatedDifference()
        {
            // Non-numeric or missing main values leave the difference and threshold as they were.
            if (MainValue == null || !double.TryParse(MainValue.ToString(), out var mainValue))
            {
                return;
            }

            if (double.IsNaN(mainValue))
            {
                return;
            }

            // A missing or zero benchmark skips the division and reselects the threshold using the
            // current CalculatedDifference.
            if (double.IsNaN(BenchmarkValue) || !(Math.Abs(BenchmarkValue) > double.Epsilon))
            {
                UpdateActualThreshold();
                return;
            }

            // Normal mode gives the relative change, and reverse mode the plain ratio. For
            // example, with main 120 and benchmark 100, normal gives (1 - 1.2) * -1 = 0.2 and
            // reverse gives 1.2. With main 80, normal gives -0.2.
            var difference = !ReverseCalculation ? (1d - mainValue / BenchmarkValue) * -1d : mainValue / BenchmarkValue;
            UIThread.Invoke(() =>
            {
                CalculatedDifference = difference;
            }, false);

            // The test reads the property after the invoke above. A difference of 0.0000005 gives
            // null, exactly 0 gives false, and both -0.2 and 0.2 give true.
            if (CalculatedDifference < 1E-06 && CalculatedDifference > double.Epsilon)
            {
                UIThread.Invoke(() => { IconPlus = null; }, false);
            }
            else
            {
                UIThread.Invoke(() => { IconPlus = !(Math.Abs(CalculatedDifference) < double.Epsilon); }, false);
            }
        }

        private void UpdateMainValueText()
        {
            if (MainValue == null)
            {
                UIThread.Invoke(() =>
                {
                    // A null main value shows NaN, formatted with the current culture.
                    MainValueText = double.NaN.ToString(CultureInfo.CurrentCulture);
                }, false);
                return;
            }

            if (!double.TryParse(MainValue.ToString(), out var mainValue))
            {
                UIThread.Invoke(() =>
                {
                    // A value that does not parse as a double is shown formatted as it is. The
                    // method returns before the difference step, so the threshold is not
                    // recomputed.
                    MainValueText = string.IsNullOrEmpty(TileModel.MainValueFormatString)
                        ? MainValue.ToString()
                        : string.Format(TileModel.MainValueFormatString, MainValue);
                }, false);
                return;
            }

            UIThread.Invoke(() =>
            {
                // A numeric value is formatted from the parsed double, so a format such as
                // "{0:N2}" applies to a string result too. A missing format string falls back to
                // "{0}".
                MainValueText = string.Format(!string.IsNullOrEmpty(TileModel.MainValueFormatString) ? TileModel.MainValueFormatString : "{0}", mainValue);
            }, false);
            // Runs after every numeric main value, so a new main value updates the difference
            // against the current benchmark.
            UpdateCalculatedDifference();
        }

        private void UpdateBenchmarkValueText()
        {
            UIThread.Invoke(() =>
            {
                // The format string is read inside the UI-thread delegate, at the time the text is
                // built.
                var format = string.IsNullOrEmpty(TileModel.BenchmarkValueFormatString) ? "{0}" : TileModel.BenchmarkValueFormatString;
                BenchmarkValueText = string.Format(format, BenchmarkValue);
            }, false);
            UpdateCalculatedDifference();
        }

        private void UpdateActualThreshold()
        {
            if (AvailableThresholds == null)
            {
                return;
            }

            // The parsed main value is only used in the NaN branch below, where thresholds are
            // matched against the absolute value.
            var isMainValueNumeric = double.TryParse(MainValue.ToString(), out var mainValue);
            if (double.IsNaN(CalculatedDifference))
            {
                var hasNoBenchmark = TileModel != null && (KpiTileSource)TileModel.BenchmarkValueSource == KpiTileSource.None;
                // Absolute-value matching applies only when the benchmark source is None and the
                // main value is numeric. Otherwise a NaN difference gives an invisible white
                // threshold.
                if (!(hasNoBenchmark & isMainValueNumeric))
                {
                    ActualThreshold = new ThresholdModel
                    {
                        BackgroundColor = (ColorWrapper)TileColor.White,
                        IsVisible = false
                    };
                    return;
                }

                // The first threshold in enumeration order that matches wins. A missing From
                // leaves the range open below and a missing Till open above, and both bounds are
                // inclusive. A threshold with neither bound set never matches.
                foreach (var threshold in AvailableThresholds)
                {
                    if (!threshold.From.HasValue && threshold.Till >= mainValue)
                    {
                        ActualThreshold = threshold;
                        return;
                    }

                    if (!threshold.Till.HasValue && threshold.From <= mainValue)
                    {
                        ActualThreshold = threshold;
                        return;
                    }

                    if (threshold.From.HasValue && threshold.Till.HasValue && threshold.From <= mainValue && threshold.Till >= mainValue)
                    {
                        ActualThreshold = threshold;
                        return;
                    }
                }
            }
            else
            {
                // Threshold bounds are in percent and are divided by 100 to match the fractional
                // difference. With a difference of 0.2, a threshold with no From and a Till of 25
                // matches, because 0.25 >= 0.2.
                foreach (var threshold in AvailableThresholds)
                {
                    if (!threshold.From.HasValue && threshold.Till / 100d >= CalculatedDifference)
                    {
                        ActualThreshold = threshold;
                        return;
                    }

                    if (!threshold.Till.HasValue && threshold.From / 100d <= CalculatedDifference)
                    {
                        ActualThreshold = threshold;
                        return;
                    }

                    if (threshold.From.HasValue && threshold.Till.HasValue && threshold.From / 100d <= CalculatedDifference && threshold.Till / 100d >= CalculatedDifference)
                    {
                        ActualThreshold = threshold;
                        return;
                    }
                }
            }

            // Fallback when no threshold matches: Color is the tile's own background colour, and
            // the painted background is white.
            ActualThreshold = new ThresholdModel
            {
                Color = TileModel.BackgroundColor,
                BackgroundColor = (ColorWrapper)TileColor.White
            };
        }

        private async Task SetMainValue(Task<object> task)
        {
            if (task == null)
            {
                return;
            }

            // Awaits the query here, so its exceptions surface in LoadData's catch block.
            var value = await task;
            UIThread.Invoke(() =>
            {
                MainValue = value;
            }, false);
        }

        private async Task SetBenchmarkValue(Task<object> task)
        {
            if (task == null)
            {
                return;
            }

            // A benchmark result that does not parse as a double leaves the previous
            // BenchmarkValue, and the difference based on it, in place.
            if (double.TryParse((await task).ToString(), out var benchmarkValue))
            {
                UIThread.Invoke(() =>
                {
                    BenchmarkValue = benchmarkValue;
                }, false);
            }
        }

        private async Task<object> ExecuteSqlScript(IServerConnector connector, string sqlText)
        {
            if (string.IsNullOrEmpty(sqlText))
            {
                // An empty script yields NaN, which the callers treat as no value.
                return double.NaN;
            }

            var dashboardVariables = DashboardVariables;
            // All variables and the dashboard's own variables are passed as separate lists to
            // parameter resolution.
            var allVariables = (await GetAllVariables()).Select(av => av.VariableModel).ToList();
            var dataTable = new ServerConnectorDataTable(connector)
            {
                DynamicQueryParameters = DatabaseHelper.GetSqlVariables(connector, ref sqlText, allVariables, dashboardVariables.Select(dv => dv.VariableModel), null)
            };
            // The variables are looked up in sqlText after GetSqlVariables has rewritten it
            // through ref.
            var usedVariables = DatabaseHelper.GetSqlUsedVariableModels(sqlText, allVariables);
            UIThread.Invoke(() =>
            {
                UsedVariables.AddRange(usedVariables);
            }, false);
            // Runs the rewritten text, with the resolved values bound as dynamic query parameters.
            await dataTable.OpenSQL(sqlText);
            // The query must return exactly one row; zero rows or several rows yield NaN. Only the
            // first column of that row is used.
            if (dataTable.Rows.Count != 1)
            {
                return double.NaN;
            }

            var value = dataTable.Rows[0][0];
            // A null or DBNull cell becomes 0, so an empty aggregate shows as zero instead of NaN.
            return value == null || value == DBNull.Value || value.Equals(DBNull.Value) ? 0 : value;
        }

        private async Task<object> ExecuteLuaScript(IServerConnector connector, string luaScript)
        {
            object returnValue = double.NaN;
            ILuaEngine luaEngine = null;
            try
            {
                // A new engine is created for each call and disposed in the finally block, whether
                // or not the script fails.
                luaEngine = LuaFactory.Create(connector, LayoutControl, TileModel.TileName);
                // The script text is prefixed with DashboardTexts.ActionScriptPrefix before
                // execution.
                var luaResult = await luaEngine.Execute(DashboardTexts.ActionScriptPrefix + luaScript, "{60CFDA37-339F-41A6-B819-0D98BAE90C4D}", true);
                // Only the first value returned by the script is used.
                returnValue = luaResult[0];
            }
            catch (Exception ex)
            {
                // The error is logged with the tile caption and is not rethrown, so the method
                // returns NaN and LoadData goes on to the benchmark.
                var message = string.Format(DashboardTexts.KpiScriptError, string.Concat(TileCaption, ": ", ex.Message));
                this.LogException(ex, message, true, LogLevel.Error, "ExecuteLuaScript");
            }
            finally
            {
                luaEngine?.Dispose();
            }
            return returnValue;
        }

        private async Task<object> ExecuteDatabaseObjectScript(IServerConnector connector, DatabaseObjectModel selectedDatabaseObject, cField selectedField, cFilter filter, AggregationWrapper aggregation)
        {
            // Any missing input yields NaN without querying.
            if (connector == null || selectedDatabaseObject == null || selectedField == null || aggregation == null)
            {
                return double.NaN;
            }

            var tmpData = new ServerConnectorDataTable(connector, selectedDatabaseObject.Name, new cFieldNames
            {
                selectedField.Name
            });
            // Clears UsedVariables directly before collecting the variables used by this filter.
            UsedVariables.Clear();
            var variables = (await GetAllVariables()).Select(av => av.VariableModel).ToList();
            var finalFilter = await DatabaseHelper.GetFinalFilterWithVariables(filter, variables, DashboardVariables.Select(dv => dv.VariableModel).ToList(), connector);
            UIThread.Invoke(() =>
            {
                UsedVariables.AddRange(finalFilter.UsedVariables);
            }, false);
            cAggregateFields cAggregateFields = new cAggregateFields
            {
                new cAggregateField
                {
                    // A single aggregate over the chosen field, so the read is expected to return
                    // one row with one cell.
                    Aggregate = aggregation.ToEFieldAggregate(),
                    FieldName = selectedField.Name
                }
            };
            // A filter without comparisons is passed as null, so the aggregate runs over the whole
            // object.
            var readFilter = finalFilter.Filter != null && finalFilter.Filter.Comparisons.Any() ? finalFilter.Filter : null;
            await tmpData.Open(readFilter, cAggregateFields, null, null, false, false);
            object notAvailable = double.NaN;
            // The cell is returned as a string; UpdateMainValueText and SetBenchmarkValue parse it
            // back into a double.
            return tmpData.Rows.Count == 1 ? tmpData.Rows[0][0].ToString() : notAvailable;
        }
        
        public override async Task<object> LoadData(bool force = false)
        {
            var cancellationToken = LoginManager.TokenSource.Token;
            // Sits outside the try block, so a cancelled login token throws to the caller instead
            // of going to HandleTileException.
            cancellationToken.ThrowIfCancellationRequested();
            if (Connector.IsOffline)
            {
                // Offline tiles return without loading and without calling EnableTimer.
                return true;
            }

            try
            {
                // Cleared once per load; each source then adds the variables it used.
                UsedVariables.Clear();
                switch (TileModel.MainValueSource.Type)
                {
                    case KpiTileSource.Sql:
                        await SetMainValue(ExecuteSqlScript(Connector, TileModel.MainSql));
                        break;
                    case KpiTileSource.Lua:
                        // The Lua result is awaited first and then wrapped in a completed task to
                        // match SetMainValue's parameter.
                        await SetMainValue(Task.FromResult(await ExecuteLuaScript(Connector, TileModel.MainLua)));
                        break;
                    case KpiTileSource.DatabaseObject:
                        await SetMainValue(ExecuteDatabaseObjectScript(Connector, TileModel.MainValueSelectedDatabaseObject, TileModel.MainValueSelectedField, TileModel.MainValueFilter, TileModel.MainValueAggregation));
                        break;
                }

                // The benchmark loads after the main value, so the difference is computed once
                // against the old benchmark and again once the new one arrives. A source of None
                // matches no case, and the benchmark stays as it was.
                switch (TileModel.BenchmarkValueSource.Type)
                {
                    case KpiTileSource.Sql:
                        await SetBenchmarkValue(ExecuteSqlScript(Connector, TileModel.BenchmarkSql));
                        break;
                    case KpiTileSource.Lua:
                        await SetBenchmarkValue(Task.FromResult(await ExecuteLuaScript(Connector, TileModel.BenchmarkLua)));
                        break;
                    case KpiTileSource.DatabaseObject:
                        await SetBenchmarkValue(ExecuteDatabaseObjectScript(Connector, TileModel.BenchmarkValueSelectedDatabaseObject, TileModel.BenchmarkValueSelectedField, TileModel.BenchmarkValueFilter, TileModel.BenchmarkValueAggregation));
                        break;
                }

                // Reached only when both sources completed without throwing.
                ResetTileLoadErrorFlag();
            }
            catch (Exception ex)
            {
                // An exception from either source lands here. If the main value fails, the
                // benchmark is not loaded in this pass.
                HandleTileException(ex);
            }

            // The next auto-refresh comes from the tile's timer; EnableTimer leaves a running
            // timer as it is.
            EnableTimer();

            // Returns true on every path that does not throw; failures are reported through
            // HandleTileException instead.
            return true;
        }
        #endregion
    }
}
