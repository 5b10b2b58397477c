/*
 * A chart tile's view model that loads rows from the server and exposes them, with the names of
 * the argument and value columns, for a bound chart. LoadData first checks that the tile has a
 * database object, a connector, and fields that include at least one argument field and one value
 * field. It then merges the tile filter with the dashboard variables and builds the field list,
 * aggregates and sort order from the selected fields. Finally it opens the table and sets
 * DataSource and both member names on the UI thread. Each property setter raises a change
 * notification so bindings refresh.
 */
using Velrinex.Client.Common;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utility;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LogLevel = Common.Logging.LogLevel;

namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    using Velrinex.Client.Common.Dashboard;
    using Velrinex.Client.Controls.Dashboard.Models.Tiles;
    using Velrinex.Database;

    public class ChartViewModel : RefreshableTileViewModel
    {
        private string argumentDataMember;

        private object dataSource;

        public string ArgumentDataMember
        {
            get
            {
                return argumentDataMember;
            }
            set
            {
                argumentDataMember = value;
                OnPropertyChanged(nameof(ArgumentDataMember));
            }
        }

        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
                OnPropertyChanged(nameof(DataSource));
            }
        }

        /// <summary>
        /// The chart's records made from the data the tile has loaded; none before the first load.
        /// </summary>
        protected IEnumerable<ChartRecordViewModel> GetChartRecords(Func<object, IEnumerable<ChartRecordViewModel>> convert)
        {
            // Before the first successful load there is no table, so callers get an empty sequence
            // rather than a null passed to convert. After a load, convert receives the table that
            // LoadData stored.
            if (DataSource == null)
                return Enumerable.Empty<ChartRecordViewModel>();

            return convert(DataSource);
        }

        public new ChartModel TileModel
        {
            get
            {
                // The as cast yields null when the base model is not a ChartModel. LoadData reads
                // TileModel inside its try block, so a resulting exception is logged there and the
                // load returns null.
                return base.TileModel as ChartModel;
            }
            set
            {
                base.TileModel = value;
                OnPropertyChanged(nameof(TileModel));
            }
        }

        private string valueDataMember;

        public string ValueDataMember
        {
            get
            {
                return valueDataMember;
            }
            set
            {
                valueDataMember = value;
                OnPropertyChanged(nameof(ValueDataMember));
            }
        }

        /// <summary>
        /// Returns the loaded table, or null when a precondition fails or loading throws. On those
        /// paths DataSource and the member names keep their previous values.
        /// </summary>
        public override async Task<object> LoadData(bool force = false)
        {
            var dataViewModel = this;

            dynamic result = null;

            // This check sits outside the try block, so a cancelled login token throws
            // OperationCanceledException to the caller instead of being logged and turned into
            // null.
            var cancelationToken = LoginManager.TokenSource.Token;
            cancelationToken.ThrowIfCancellationRequested();

            try
            {
                var serverConnector = dataViewModel.Connector;

                if (TileModel.SelectedDatabaseFields == null || !TileModel.SelectedDatabaseFields.Any())
                    return null;

                if (TileModel.SelectedDatabaseObject == null || serverConnector == null)
                    return null;

                // A field whose ChartOption is null never matches, because the null-conditional
                // yields null. Such a field counts toward neither axis.
                if (!TileModel.SelectedDatabaseFields.Any(x => x.ChartOption?.Type == ChartAxis.ARGUMENT_DATA_MEMBER))
                    return null;

                if (!TileModel.SelectedDatabaseFields.Any(x => x.ChartOption?.Type == ChartAxis.VALUE_DATA_MEMBER))
                    return null;

                var bmModel = TileModel.SelectedDatabaseObject;
                var topRows = TileModel.MaxRecords;
                var variablesWithValue = dataViewModel.DashboardVariables;
                var tileFilter = TileModel.Filter;
                var dashboardVariables = await dataViewModel.GetAllVariables();

                // The helper receives the tile filter, the models of all variables and the models
                // of DashboardVariables. It returns the final filter and the variables it actually
                // used.
                var variables = await DatabaseHelper.GetFinalFilterWithVariables(
                    tileFilter,
                    dashboardVariables.Select(av => av.VariableModel).ToList(),
                    variablesWithValue.Select(dv => dv.VariableModel).ToList(),
                    serverConnector);

                var filter = variables.Filter;

                // UsedVariables is added to through the UI thread, and the call appends without
                // clearing.
                UIThread.Invoke(() => dataViewModel.UsedVariables.AddRange(variables.UsedVariables), false);

                cFieldNames cFieldNames = new cFieldNames();
                cAggregateFields aggregateFields = new cAggregateFields();
                cOrderBy orderby = new cOrderBy();

                foreach (var tile in TileModel.SelectedDatabaseFields)
                {
                    // A field is fetched if it has any chart role, aggregation or sort. For
                    // example, a field with only an ASC sort is still requested, while a field
                    // whose three options are all null or NON is left out.
                    if ((tile.ChartOption != null && tile.ChartOption.Type != ChartAxis.NON)
                        || (tile.Aggregation != null && tile.Aggregation.Type != Aggregation.NON)
                        || (tile.OrderBy != null && tile.OrderBy.Type != OrderBy.NON))
                    {
                        cFieldNames.Add(tile.FieldName);
                    }

                    if (tile.Aggregation != null && tile.Aggregation.Type != Aggregation.NON)
                    {
                        var aggregation = tile.Aggregation.Type;
                        // Aggregation values other than SUM, AVG and COUNT add no aggregate, but
                        // the field stays in the field list.
                        switch (aggregation)
                        {
                            case Aggregation.SUM:
                                aggregateFields.Add(tile.FieldName, eFieldAggregate.SUM);
                                break;
                            case (Aggregation.AVG):
                                aggregateFields.Add(tile.FieldName, eFieldAggregate.AVG);
                                break;
                            case (Aggregation.COUNT):
                                aggregateFields.Add(tile.FieldName, eFieldAggregate.COUNT);
                                break;
                        }
                    }

                    if (tile.OrderBy != null && tile.OrderBy.Type != OrderBy.NON)
                    {
                        OrderBy order = tile.OrderBy.Type;

                        switch (order)
                        {
                            case OrderBy.DESC:
                                // The boolean is true for ASC and false for DESC. Sort fields are
                                // added in the order of SelectedDatabaseFields.
                                orderby.OrderByFields.Add(new cOrderByField(tile.FieldName, false));
                                break;
                            case OrderBy.ASC:
                                orderby.OrderByFields.Add(new cOrderByField(tile.FieldName, true));
                                break;
                        }
                    }
                }

                var data = new ServerConnectorDataTable(serverConnector, bmModel.Name, cFieldNames);
                // This limits the query to the tile's configured MaxRecords.
                data.MaxRecords = topRows;

                await data.Open(filter, aggregateFields, orderby, null);

                UIThread.Invoke(() =>
                {
                    DataSource = data.Table;
                    // Only the first field with each role is used for binding, even though every
                    // field with a chart role was fetched.
                    ArgumentDataMember = TileModel?.SelectedDatabaseFields.Where(x => x.ChartOption?.Type == ChartAxis.ARGUMENT_DATA_MEMBER)?.FirstOrDefault()?.FieldName;
                    ValueDataMember = TileModel?.SelectedDatabaseFields.Where(x => x.ChartOption?.Type == ChartAxis.VALUE_DATA_MEMBER)?.FirstOrDefault()?.FieldName;
                }, false);

                result = data.Table;
            }
            catch (Exception ex)
            {
                // The message is prefixed with the tile caption. The exception is not rethrown, so
                // the caller only sees a null result.
                this.Log(ex, dataViewModel.TileCaption + ": " + ex.Message, true, LogLevel.Error);
                result = null;
            }
            return result;
        }
    }
}
