/*
 * Dispose tears down the grid in a fixed order. It clears the scripts, raises the closed event,
 * stops the refresh and load timers, and detaches grid events. It then strips script names,
 * property notifiers and column bindings, empties and disposes the backing tables, and releases
 * the child controls. Only after all of that does it mark itself disposed. One outer try/catch
 * covers the whole sequence, and a separate inner one covers the script step.
 */
using System;
using System.Linq;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;


namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : System.Windows.Controls.UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
	{
        public void Dispose()
        {
            // The disposed flag is set only as the last step of the try block. A call that throws
            // partway leaves it false, so a later Dispose runs the teardown again from the
            // beginning.
            if (disposed)
                return;

            try
            {
                try
                {
                    // A failure here is logged and handled in the inner catch, and the rest of the
                    // teardown still runs.
                    OnUnloadedDomain();
                }
                catch (Exception ex)
                {
                    LogWriter.Write(this, StringResources.Get(53456), null, StringResources.Get(18650));
                    ErrorHandler.Handle(this, ex, ex.Message, true, global::Common.Logging.LogLevel.Error, StringResources.Get(18650));
                }

                // OnClosed is raised before any field is cleared, so it runs while EditingItem,
                // the columns and the tables are still set.
                OnClosed(EventArgs.Empty);
                EditingItem = null;
                CurrentServerSetting = null;
                DetailView = null;
                filterVariables = null;

                if (Columns != null)
                {
                    Columns.Clear();
                }

                childGrids = null;

                if (columnDefinitions != null)
                {
                    columnDefinitions.Clear();
                }
                columnDefinitions = null;
                Desktop = null;
                columnDefinitions = null;

                // Each timer is stopped, its Tick handler removed and its field dropped. After
                // this, neither TimerRefreshGrid_Tick nor HandleGridLoaded is reached through
                // these timers.
                if (refreshTimer != null)
                {
                    refreshTimer.Stop();
                    refreshTimer.Tick -= TimerRefreshGrid_Tick;
                    refreshTimer = null;
                }

                if (gridLoadedTimer != null)
                {
                    gridLoadedTimer.Stop();
                    gridLoadedTimer.Tick -= HandleGridLoaded;
                    gridLoadedTimer = null;
                }

                if (gridDataControl1 != null)
                {
                    // Grid events are released before the columns and ItemsSource are changed
                    // below.
                    ReleaseGridEvents(gridDataControl1);
                }

                if (gridDataControl1 != null)
                {
                    // For each grid column, its script name is cleared and the first property
                    // notifier matching it is looked up. If one is found, its name is cleared too
                    // and it is removed from propertyNotifiers. At most one notifier is removed
                    // per column.
                    foreach (var column in gridDataControl1.Columns)
                    {
                        // The context carries the column so that MatchesColumn can serve as the
                        // predicate for FirstOrDefault.
                        var match = new ColumnMatchContext();
                        match.Column = column;
                        ScriptName.SetName(match.Column, string.Empty);
                        var notifier = propertyNotifiers.FirstOrDefault(match.MatchesColumn);
                        if (notifier == null)
                            continue;

                        ScriptName.SetName(notifier, string.Empty);
                        propertyNotifiers.Remove(notifier);
                    }
                }

                _Attributes.Clear();

                // Binding, edit settings and cell template are dropped per column before the
                // columns are cleared and before ItemsSource is set to null.
                if (gridDataControl1 != null && gridDataControl1.Columns != null)
                {
                    foreach (var column in gridDataControl1.Columns)
                    {
                        column.Binding = null;
                        column.EditSettings = null;
                        column.CellTemplate = null;
                    }
                }

                // Cleanup runs only when the view's runtime type is exactly MyTableView. A
                // subclass of it would not match this test.
                if (gridDataControl1.View != null && gridDataControl1.View.GetType() == typeof(MyTableView))
                {
                    ((MyTableView)gridDataControl1.View).Cleanup();
                }

                // Columns are cleared and ItemsSource set to null before the field is dropped, so
                // the grid holds no reference to the data disposed below.
                if (gridDataControl1 != null)
                {
                    if (gridDataControl1.Columns != null)
                    {
                        gridDataControl1.Columns.Clear();
                    }
                    gridDataControl1.ItemsSource = null;
                    gridDataControl1 = null;
                }

                // Rows are emptied before the table is disposed, then the wrapper is disposed and its
                // table dropped.
                if (ConnectorDataTable?.Table?.Rows != null)
                {
                    ConnectorDataTable.Table.Rows.Clear();
                    ConnectorDataTable.Table.Dispose();
                    ConnectorDataTable.Dispose();
                    // ConnectorDataTable itself stays assigned to the disposed wrapper, with its
                    // Table set to null.
                    ConnectorDataTable.Table = null;
                }

                GridData = null;

                // When Table or Rows is null, recordTable is neither cleared nor disposed, but it
                // is still dropped on the next line.
                if (recordTable?.Table?.Rows != null)
                {
                    recordTable.Table.Rows.Clear();
                    recordTable.Table.Dispose();
                    recordTable.Dispose();
                    recordTable.Table = null;
                }
                recordTable = null;

                // Disposing the wrapper and dropping its table run even when Table is null; the rows
                // are only cleared and the table disposed when it exists.
                if (dataTable != null)
                {
                    if (dataTable.Table != null)
                    {
                        dataTable.Table.Rows.Clear();
                        dataTable.Table.Dispose();
                    }
                    dataTable.Dispose();
                    dataTable.Table = null;
                    dataTable = null;
                }

                // The remaining state and settings references are dropped, including some fields
                // already set to null earlier.
                SearchText = null;
                FilterExpression = null;
                DashboardVariables = null;
                DataTablesByName = null;
                GridData = null;
                aggregateFields = null;
                queryParameters = null;
                AvailableGridTypes = null;
                DetailGrid = null;
                _filter = null;
                quickFilter = null;
                RefreshCompletedHandler = null;
                RefreshCompletedHandler = null;
                columnDefinitions = null;
                childGrids = null;
                GridOverGrid = null;
                // ReleaseControl takes each child control by ref, so the helper can act on the
                // field itself rather than on a copy of the reference.
                ReleaseControl(ref GridMainNew);
                grdSettings = null;
                ReleaseControl(ref GridFulltextFilter);
                ReleaseControl(ref GridDataGrid);
                ReleaseControl(ref GridDataGridAll);
                ReleaseControl(ref GridEMailFolders);
                ReleaseControl(ref GrdGridInfo);
                // The grid's own script name is cleared, as it was for the columns and notifiers
                // above.
                ScriptName.SetName(this, string.Empty);
                // All handlers are removed from eventBindings before the object is released.
                eventBindings.RemoveAllHandlers();
                eventBindings = null;
                disposed = true;
            }
            catch (Exception ex)
            {
                // Any exception from the teardown is handled here. Because disposed is still
                // false, a later Dispose call retries.
                ErrorHandler.Handle(this, ex, ex.Message, true, global::Common.Logging.LogLevel.Error, StringResources.Get(18650));
            }
        }

        /// <summary>
        /// The grid's scripts are let go with the grid.
        /// </summary>
        private void OnUnloadedDomain()
        {
            // Only the scripts field is cleared. Dispose calls this first, and an exception from
            // it is logged without stopping the teardown.
            this.controlScripts = null;
        }
}
}
