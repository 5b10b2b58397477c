/*
 * Loads a BI object into the grid as a read-only, non-hierarchical view and shares the loaded
 * table with the given BI object. It loads the object definition, replaces the connector table,
 * picks a filter, loads the data, then binds, restores the layout, raises the after-refresh
 * handler and updates the summary. The last quick filter, if set, takes precedence over the filter
 * argument. The wait indicator stays busy, and isGroupedView stays true, only for the duration of
 * the call.
 */
namespace Velrinex.Client.Windows.Controls
{
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Database;
    using Velrinex.Types;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class VelrinexGrid
    {
        /// <summary>
        /// 加载BI对象数据
        /// </summary>
        public async Task LoadBIObjectAsync(IServerConnector connector, string objectName, cAggregateFields aggregateFields,
            DynamicQueryParameters dynamicQueryParameters, cFilter filter, cFieldNames fieldNames, VelrinexBIObject biObject)
        {
            try
            {
                // Set busy before the first await; the finally block clears it whether the load
                // succeeds or throws.
                SetWaitIndicatorBusy(true);

                GridType = GridType.BI;

                await LoadObjectDefinitionAsync(connector, objectName, false);

                IsHierarchical = false;
                IsEditable = false;
                isGroupedView = true;
                PreviousDataTable = OriginalDataTable;

                this.aggregateFields = aggregateFields;
                queryParameters = dynamicQueryParameters;
                _filter = filter;

                gridDataControl1.ShowBorder = false;
                GridFulltextFilter.Visibility = Visibility.Collapsed;

                // The previous connector table is disposed before it is replaced.
                ConnectorDataTable?.Dispose();
                ConnectorDataTable = new ServerConnectorDataTable(
                    connector,
                    objectName,
                    fieldNames
                    );

                var loadContext = new GridLoadContext(this);

                if (LastQuickFilter != null)
                {
                    loadContext.Filter = LastQuickFilter;

                    if (defaultFilterName != null)
                    {
                        if (loadContext.Filter == null)
                            loadContext.Filter = new cFilter();

                        bool hasMatchingComparison = loadContext.Filter.Comparisons.Any(IsMatchingComparison);

                        // The Contains comparison with an empty field name is added only when
                        // defaultFilterName is non-empty and no existing comparison matches, so
                        // repeated loads don't stack duplicates.
                        if (!string.IsNullOrEmpty(defaultFilterName) && !hasMatchingComparison)
                            loadContext.Filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, string.Empty, eFieldComparison.Contains, (object)defaultFilterName));
                    }

                    // The quick-filter path uses null filter text, while the fallback path below
                    // uses an empty string.
                    loadContext.FilterText = null;
                    loadedFilterText = loadContext.FilterText;
                    quickFilter = loadContext.Filter;
                }
                else
                {
                    loadContext.Filter = filter;
                    loadContext.FilterText = string.Empty;
                    loadedFilterText = string.Empty;
                    quickFilter = filter;
                }

                loadContext.IsLoading = true;

                await LoadDataAsync(loadContext.Filter, loadContext.FilterText, loadContext.SortOrder, loadContext.MaxRecords);

                selectedRecord = ConnectorDataTable.CurrentRecord;
                // The BI object receives the same table instance that the grid binds below.
                biObject.DataTable = ConnectorDataTable;

                await SetItemsSourceAsync(ConnectorDataTable.Table, true);

                gridDataControl1.Visibility = gridDataControl1.ItemsSource != null ? Visibility.Visible : Visibility.Hidden;

                RestoreLayout();

                afterRefreshEventHandler?.Invoke(this, new GridAfterRefreshEventArgs(false));

                UpdateSummary();
            }
            catch (Exception ex)
            {
                this.LogException(ex, "加载BI数据失败");

                // Rethrowing after logging lets the caller see the failure, and the finally block
                // still runs.
                throw;
            }
            finally
            {
                isGroupedView = false;

                SetWaitIndicatorBusy(false);
            }
        }
    }
}
